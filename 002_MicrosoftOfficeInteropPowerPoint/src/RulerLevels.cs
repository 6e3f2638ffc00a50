/*
 * Presents a ruler's levels as a COM collection that can be counted, indexed and enumerated.
 * Parent and Application lead back up the object model.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;

	[ComImport, TypeLibType((short) 4288), Guid("91493491-5A91-11CF-8700-00AA0060263B")]
	public interface RulerLevels : Microsoft.Office.Interop.PowerPoint.Collection
	{
		/// <summary>
		/// The inherited Collection members are redeclared with new because a ComImport interface
		/// does not pull in its base's methods. Declaration order fixes the vtable slots, so
		/// reordering these members breaks calls.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, 
			 MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[TypeLibFunc((short) 1)]
		new IEnumerator GetEnumerator();

		[DispId(10)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[TypeLibFunc(1)]
		new object _Index([In] int Index);

		[DispId(11)]
		new int Count {[DispId(11)] get;}

		[DispId(2001)]
		new Microsoft.Office.Interop.PowerPoint.Application Application {[DispId(2001)] [return: MarshalAs(UnmanagedType.Interface)] get;}

		[DispId(2002)]
		new object Parent {[DispId(2002)] [return: MarshalAs(UnmanagedType.IDispatch)] get;}

		/// <summary>
		/// Dispatch id 0 makes this the default member, so late-bound callers reach it without
		/// naming it.
		/// </summary>
		[DispId(0)]
		new Microsoft.Office.Interop.PowerPoint.RulerLevel this[[In] int Index] {[DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get;}
	}
}
