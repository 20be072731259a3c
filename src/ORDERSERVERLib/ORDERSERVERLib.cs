using System;
using System.Runtime.InteropServices;

namespace ORDERSERVERLib
{
#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("38C09269-FF26-4E64-AC4A-4BE81E1C3BB6")]
	[ComImport]
	public interface IFinanceParty : PRESISTENTCOMLib.ISharePersistObj
	{
		[DispId(33)]
		string afm
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("8B910F21-D4FD-4A00-9E8C-829B1F1FBB4B")]
	[ComImport]
	public interface ITaxDoc : PRESISTENTCOMLib.ISharePersistObj
	{
		[DispId(7)]
		string Name
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}


		[DispId(17)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ORDERSERVERLib.IFinanceParty GetFinanceParty();

		[DispId(22)]
		dynamic TaxDocDate
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}


		[DispId(23)]
		int TaxDocNumber
		{
			get;
			[param: In]
			set;
		}


		[DispId(24)]
		string Series
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}


		[DispId(26)]
		double Total
		{
			get;
			[param: In]
			set;
		}


		[DispId(28)]
		double VatAmount
		{
			get;
			[param: In]
			set;
		}


		[DispId(31)]
		int ForSale
		{
			get;
			[param: In]
			set;
		}
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("92C0A3A3-9F0E-4A55-8EB4-AD3E5826BCBB")]
	[ComImport]
	public interface ISalesDepartment : PRESISTENTCOMLib.ISharePersistObj
	{
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		PRESISTENTCOMLib.IPsetItemCol GetTaxDocs([In] DateTime fromDate, [In] DateTime toDate, [In] int forSale, [In] Guid riid);

		[DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		PRESISTENTCOMLib.IPsetItemCol FindSupplier([In] [MarshalAs(UnmanagedType.BStr)] string whereClause);
	}
}
