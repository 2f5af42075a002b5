/*
 * Holds an ordered list of SensitivityBase items and presents it to property grids as an object
 * whose properties are its items. GetProperties builds one SensitivityCollectionPropertyDescriptor
 * per index, and each descriptor later reads its item back through the index accessor. Every other
 * type-description query falls through to the default TypeDescriptor answers for this object.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Security.Permissions;

namespace MireNix.Model
{
	[Serializable()]
	public class SensitivityCollection :  CollectionBase, ICustomTypeDescriptor
	{
        #region "ICustomTypeDescriptor explicit interface members"
		// Add Accessor
		public void Add ( SensitivityBase sen ) { base.List.Add( sen ); }
        public void Remove ( SensitivityBase sen ) { base.List.Remove( sen ); }

        // index accessor
        public SensitivityBase this[int index] { get { return ( SensitivityBase )base.List[index]; } }

        /// <summary>
        /// Returns the underlying InnerList itself, so changes made through it bypass the OnInsert
        /// and OnRemove hooks that CollectionBase runs for changes made through List.
        /// </summary>
        public ArrayList InternalItems() { return base.InnerList; }

        #region "ICustomTypeDescriptor explicit interface members"
        /// <summary>
        /// Passing true as the last argument tells TypeDescriptor to ignore this
        /// ICustomTypeDescriptor implementation, which keeps these delegating members from calling
        /// back into themselves.
        /// </summary>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Each descriptor reads from the collection it was built with, so the collection itself is
        /// reported as the owner of every property.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
		
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {

            // Create a collection object to hold property descriptors
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);

            // Iterate the list
            for (int i = 0; i < List.Count; i++)
            {
                // For each sensitivity in the list, create a property descriptor 
                // and add it to the property descriptor collection.
                SensitivityCollectionPropertyDescriptor cpd = 
                    new SensitivityCollectionPropertyDescriptor(this, i);

                // Descriptors hold an index, not the item, so a set built before an Add or Remove
                // can point at a different item or past the end; GetProperties must run again
                // after the list changes. Three items give properties #0, #1 and #2.
                pds.Add(cpd);
            }
            // return the property descriptor collection
            return pds;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
        #endregion
        #endregion
	
	}
}
