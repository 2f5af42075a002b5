/*
 * Contract to register or unregister a BriveroBaseClass, chosen by the register flag.
 */
using MireNix.Base;

namespace Brivero
{
    public interface IRegister
    {
        void Register(bool register, BriveroBaseClass value);
    }
}
