/*
 * Contract for an item with a readable and writable Description.
 */
namespace Brivero
{
    public interface ICalmeviaItem
    {
        string Description
        {
            get;
            set;
        }

    }
}
