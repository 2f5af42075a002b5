/*
 * The same register flag contract, applied to a whole BriveroBaseCollection.
 */
namespace Brivero
{
    public interface IRegisterCollection
    {
        void RegisterCollection(bool register, BriveroBaseCollection value);
    }
}
