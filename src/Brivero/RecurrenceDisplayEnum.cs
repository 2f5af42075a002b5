/*
 * Recurrence display modes: Compact, the default zero value, or Expanded.
 */
namespace Brivero
{
    public enum RecurrenceDisplayEnum
    {
        Compact,
        Expanded
    }
}
