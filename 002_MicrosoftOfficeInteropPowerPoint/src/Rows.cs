/*
 * Exposes a COM collection of table rows to .NET. The runtime binds it to the COM object by the
 * given interface id. Callers can count, index and enumerate rows, and create one with Add.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
	using System;
	using System.Runtime.InteropServices;
	using System.Collections;

	[ComImport, TypeLibType((short) 4288), Guid("914934C6-5A91-11CF-8700-00AA0060263B")]
	public interface Rows : Microsoft.Office.Interop.PowerPoint.Collection
	{
		/// <summary>
		/// Dispatch id -4 is the COM new-enumerator slot. The custom marshaler wraps the returned
		/// IEnumVARIANT as an IEnumerator, so foreach works over the rows.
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

		[DispId(0)]
		new Microsoft.Office.Interop.PowerPoint.Row this[[In] int Index] {[DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get;}

		/// <summary>
		/// Omitting BeforeRow passes -1 to the COM server, which chooses where the row goes.
		/// </summary>
		[DispId(2003)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Microsoft.Office.Interop.PowerPoint.Row Add([In, Optional, DefaultParameterValue(-1)] int BeforeRow);
	}
}
