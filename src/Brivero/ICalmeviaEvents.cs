/*
 * Three events, textual, calculate and date, each paired with a method of matching name that
 * signals it.
 */
using System;
namespace Brivero
{
    public interface ICalmeviaEvents
    {
        event EventHandler TextualEvent;
        event EventHandler CalculateEvent;
        event EventHandler DateEvent;
        void TextItemChanged();
        void Calculate();
        void DateItemChanged();
    }
}
