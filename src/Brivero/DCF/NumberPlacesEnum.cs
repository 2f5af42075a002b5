/*
 * Decimal place choices; each member's value equals its count, None being 0.
 */
namespace Brivero.DCF
{
    public enum NumberPlacesEnum
    {
        None,
        One,
        Two
    }
}
