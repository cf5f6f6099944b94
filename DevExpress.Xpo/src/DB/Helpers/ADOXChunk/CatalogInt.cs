/*
 * Declares an IDispatch-only COM interface, imported by its fixed interface GUID rather than
 * defined here.
 */
namespace DevExpress.Xpo.DB.Helpers.ADOXChunk;

using System;
using System.Runtime.InteropServices;

[Guid("00000603-0000-0010-8000-00AA006D2EA4")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[ComImport]
[TypeLibType(TypeLibTypeFlags.FLicensed)]
public interface CatalogInt {
    
    /// <summary>
    /// Invoked late-bound as dispatch ID 6; the VARIANT result arrives as a boxed object.
    /// </summary>
    [DispId(6)]
    [return: MarshalAs(UnmanagedType.Struct)]
    Object Create([In] System.String connectString);
}
