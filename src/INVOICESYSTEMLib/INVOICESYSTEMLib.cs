using System;
using System.Runtime.InteropServices;

namespace INVOICESYSTEMLib
{
#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("CC25773D-8862-466D-8116-BF133D8F7EAA")]
	[ComImport]
	public interface ICreditDisc : IPayTaxDoc, ORDERSERVERLib.ITaxDoc, PRESISTENTCOMLib.ISharePersistObj
	{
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
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("18372782-057B-11D4-A480-0000E847A92C")]
	[ComImport]
	public interface ICreditInvoice : IInvoice, IPayTaxDoc, ORDERSERVERLib.ITaxDoc, PRESISTENTCOMLib.ISharePersistObj
	{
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
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("BFF743FC-57C5-4EF4-B95A-ED6CD936F31D")]
	[ComImport]
	public interface IPayTaxDoc : ORDERSERVERLib.ITaxDoc, PRESISTENTCOMLib.ISharePersistObj
	{
		[DispId(9)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ORDERSERVERLib.IFinanceParty GetClient();

		[DispId(15)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ORDERSERVERLib.IFinanceParty GetSupplier();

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


		[DispId(29)]
		string Canceled
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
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
	[Guid("A5570DDD-AC83-44A7-9CAE-26129D4D72C0")]
	[ComImport]
	public interface IReceiveCreditInvoice : ICreditInvoice, IInvoice, IPayTaxDoc, ORDERSERVERLib.ITaxDoc, PRESISTENTCOMLib.ISharePersistObj
	{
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
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("064EF49A-8F37-4E01-99CC-D0D754B56E61")]
	[ComImport]
	public interface IRetail : IPayTaxDoc, ORDERSERVERLib.ITaxDoc, PRESISTENTCOMLib.ISharePersistObj
	{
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
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("21F0E11E-3C4B-4EFB-B7FF-1410C469BB7A")]
	[ComImport]
	public interface IInvoice : IPayTaxDoc, ORDERSERVERLib.ITaxDoc, PRESISTENTCOMLib.ISharePersistObj
	{
	}

#if !NO_ONLY_SUPPORTED_ON_VISTA
	[TypeIdentifier()]
#endif
	[Guid("25E8BB26-5288-4130-9DF0-2D114ECC9560")]
	[ComImport]
	public interface IServiceInvoice : IPayTaxDoc, ORDERSERVERLib.ITaxDoc, PRESISTENTCOMLib.ISharePersistObj
	{
	}
}
