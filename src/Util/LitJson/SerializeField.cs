using System;

namespace Dorlezo.Util.LitJson
{
    /// <summary>
    /// A marker attribute: a private field that is serialized all the same.
    /// </summary>
    public class SerializeField : Attribute
    {
        public SerializeField() { }
    }
}
