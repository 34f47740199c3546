/*
 * Typed collection of BGAPI.Image objects built on CollectionBase. It also implements
 * ICustomTypeDescriptor: the component model describes it through the default TypeDescriptor
 * lookups, but it reports no properties. MyCamera keeps its image buffers in instances of it.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace bgapiViewer
{
	/// <summary>
	/// Summary description for ImageCollection.
	/// </summary>
	public class ImageCollection : System.Collections.CollectionBase ,ICustomTypeDescriptor
	{
		public void Add(BGAPI.Image f) 
		{
			List.Add(f);
		}

		public void Remove(BGAPI.Image f)
		{
			List.Remove(f);
		}

		public BGAPI.Image this[int index]
		{
			// The cast returns the stored image as a BGAPI.Image; an index outside 0..Count-1
			// throws from the inner list.
			get { return ((BGAPI.Image)List[index]); }
		}

		#region ICustomTypeDescriptor impl

		public String GetClassName()
		{
			// Passing true as the last argument skips the custom type descriptor, so these lookups
			// use default reflection and do not call back into this class.
			return TypeDescriptor.GetClassName(this, true);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public String GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute [] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public PropertyDescriptorCollection GetProperties(Attribute [] attributes)
		{
			return GetProperties();
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// An empty collection, so a property grid showing this object lists nothing; the
			// overload above ignores its attribute filter and lands here too.
			return new PropertyDescriptorCollection(null);
		}
		#endregion

	}
}
