/*
 * Plain inventory item named Key, drawn with the Key image.
 */
using AdventureLib;

namespace Vacation
{
    public class LinenClosetKey : InventoryItem
    {
        public LinenClosetKey()
            : base("Key")
        {
            Name = "Key";
        }
    }
}
