/*
 * Describes one slot of a SensitivityCollection as a grid property named by its position, so the
 * grid shows each sensitivity under the item's own text. Every member looks the item up again
 * through the stored collection and index instead of keeping the item.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace MireNix.Model
{
	[Serializable()]
	public class SensitivityCollectionPropertyDescriptor : PropertyDescriptor
	{
        #region Private Members

        private SensitivityCollection collection = null;
        private int index = -1;

		#endregion

		#region "Constructor"

		/// <summary>
		/// The base name and the Name override both give '#' plus the index, so index 4 is named
		/// #4; the null attribute array leaves the descriptor with no attributes.
		/// </summary>
		public SensitivityCollectionPropertyDescriptor(SensitivityCollection coll, int idx) : base("#" + idx.ToString(), null)
        {
            this.collection = coll;
            this.index = idx;
        }
		#endregion

		#region "Overriden Public Members"

		public override AttributeCollection Attributes
        {
            get
            {
                return new AttributeCollection(null);
            }
        }

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get
            {
                return this.collection.GetType();
            }
        }

        public override string DisplayName { get { return collection[index].ToString(); } }

		public override string Description { get 
											  {
												  // Prefixes the item's text, so an item whose
												  // ToString gives X is described as "Sensitivity: X".
												  SensitivityBase sen = collection[index]; 
												  StringBuilder builder = new StringBuilder ();

												  builder.Append ( "Sensitivity: " );
												  builder.Append ( sen.ToString() );
												  return builder.ToString(); 
											  }
		}

		/// <summary>
		/// The component argument is not consulted; the value comes from the collection this
		/// descriptor was built for.
		/// </summary>
		public override object GetValue(object component)
        {
            return collection[index];
        }

        public override bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        public override string Name
        {
            get
            {
                 return "#" + index.ToString();
            }
        }

        public override Type PropertyType
        {
            get
            {
                // Reports the item's runtime type, so the grid picks the editor and converter for
                // the concrete sensitivity class rather than for SensitivityBase.
                return collection[index].GetType();
            }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override void SetValue(object component, object value)
        {
        }
        #endregion
	}
}
