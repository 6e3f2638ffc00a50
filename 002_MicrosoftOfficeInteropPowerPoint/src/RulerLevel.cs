/*
 * Reads and writes the two margins of one ruler level as floats. Getter and setter share a
 * dispatch id, and each set goes straight to the COM object.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport, TypeLibType((short) 4288), Guid("91493492-5A91-11CF-8700-00AA0060263B")]
	public interface RulerLevel
	{
		[DispId(2001)]
		Microsoft.Office.Interop.PowerPoint.Application Application {[DispId(2001)] [return: MarshalAs(UnmanagedType.Interface)] get;}

		[DispId(2002)]
		object Parent {[DispId(2002)] [return: MarshalAs(UnmanagedType.IDispatch)] get;}

		[DispId(2003)]
		float FirstMargin {[DispId(2003)] get; [DispId(2003)] set;}

		[DispId(2004)]
		float LeftMargin {[DispId(2004)] get; [DispId(2004)] set;}
	}
}
