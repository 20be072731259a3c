using System;
using System.Runtime.InteropServices;

namespace PRESISTENTCOMLib
{
#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("93355BF3-5016-4818-B651-85D3E674D934")]
	[ComImport]
	public interface IPersistentSet
	{
		[DispId(5)]
		[return: MarshalAs(UnmanagedType.Interface)]
		PRESISTENTCOMLib.IPsetItemCol GetPsetItemCol();
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("BE60F9C3-26C3-4E41-95CD-8811CDC7A9DD")]
	[ComImport]
	public interface IPsetItemCol
	{
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		PRESISTENTCOMLib.ISharePersistObj Item([In] int index);

		[DispId(2)]
		int Count();
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("FAFF1859-F641-4C12-8B97-37CD4B916037")]
	[ComImport]
	public interface ISharePersistObj
	{
	}
}
