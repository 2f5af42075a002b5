/*
 * Two creation styles, Analysis and Template; Analysis is the default zero value.
 */
namespace Brivero
{
    public enum CreationStyleEnum
    {
        Analysis,
        Template
    }
}
