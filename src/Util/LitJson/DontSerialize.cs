/*
 * Marker attribute with no data; only its presence on a target matters.
 */
using System;

namespace Dorlezo.Util.LitJson
{
    public class DontSerialize : Attribute
    {
        public DontSerialize() { }
    }
}
