/*
 * Lets a property carry an integer order, and supplies a pair of name and order that sorts by
 * order first and then by name.
 */
using System;

namespace MireNix.Base
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private readonly int _order;

        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }

    public class PropertyOrderPair : IComparable
    {
        private readonly int _order;
        private readonly string _name;

        public string Name
        {
            get { return _name; }
        }

        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        public int CompareTo(object obj)
        {
            // Pairs sort in ascending order, with ties broken by string.Compare on the names:
            // ("Zeta",1) sorts before ("Alpha",2), and ("Alpha",2) before ("Beta",2). Any argument
            // that is not a PropertyOrderPair makes this cast throw.
            PropertyOrderPair other = (PropertyOrderPair)obj;
            if (other._order == _order)
                return string.Compare(Name, other.Name);

            if (other._order > _order)
                return -1;

            return 1;
        }
    }
}
