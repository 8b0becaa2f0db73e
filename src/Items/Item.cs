namespace Dorlezo.Items
{
    /// <summary>
    /// Built only by Listionary's constructor, in code after its early return.
    /// </summary>
    public class Item
    {
        public Item(object doot, object foot)
        {
        }
    }
}
