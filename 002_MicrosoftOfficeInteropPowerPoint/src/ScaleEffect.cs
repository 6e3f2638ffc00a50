/*
 * Exposes a scale effect's By, From and To values as six read/write floats, paired as X and Y.
 * Each value has its own dispatch id, so it is set independently of the others.
 */
namespace Microsoft.Office.Interop.PowerPoint
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport, TypeLibType((short) 4288), Guid("914934E7-5A91-11CF-8700-00AA0060263B")]
	public interface ScaleEffect
	{
		[DispId(2001)]
		Microsoft.Office.Interop.PowerPoint.Application Application {[DispId(2001)] [return: MarshalAs(UnmanagedType.Interface)] get;}

		/// <summary>
		/// Parent comes back as a late-bound IDispatch object, so the caller must check or cast its
		/// concrete type.
		/// </summary>
		[DispId(2002)]
		object Parent {[DispId(2002)] [return: MarshalAs(UnmanagedType.IDispatch)] get;}

		[DispId(2003)]
		float ByX {[DispId(2003)] get; [DispId(2003)] set;}

		[DispId(2004)]
		float ByY {[DispId(2004)] get; [DispId(2004)] set;}

		[DispId(2005)]
		float FromX {[DispId(2005)] get; [DispId(2005)] set;}

		[DispId(2006)]
		float FromY {[DispId(2006)] get; [DispId(2006)] set;}

		[DispId(2007)]
		float ToX {[DispId(2007)] get; [DispId(2007)] set;}

		[DispId(2008)]
		float ToY {[DispId(2008)] get; [DispId(2008)] set;}
	}
}
