/*
 * Reaches a ruler's tab stops and indentation levels through COM. Each property read calls the
 * server and wraps the returned interface, so repeated reads cross the interop boundary again.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport, TypeLibType((short) 4288), Guid("91493490-5A91-11CF-8700-00AA0060263B")]
	public interface Ruler
	{
		[DispId(2001)]
		Microsoft.Office.Interop.PowerPoint.Application Application {[DispId(2001)] [return: MarshalAs(UnmanagedType.Interface)] get;}

		[DispId(2002)]
		object Parent {[DispId(2002)] [return: MarshalAs(UnmanagedType.IDispatch)] get;}

		[DispId(2003)]
		Microsoft.Office.Interop.PowerPoint.TabStops TabStops {[DispId(2003)] [return: MarshalAs(UnmanagedType.Interface)] get;}

		[DispId(2004)]
		Microsoft.Office.Interop.PowerPoint.RulerLevels Levels {[DispId(2004)] [return: MarshalAs(UnmanagedType.Interface)] get;}
	}
}
