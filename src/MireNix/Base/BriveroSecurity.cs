/*
 * Holds licence details and builds two display strings from them: a countdown of days until
 * ValidTo, and a '~'-joined key of the date, company, licensee and computer. The properties
 * plainly read and write their fields with no checks.
 */
using System;
using System.Text;

namespace MireNix.Base
{
	public class BriveroSecurity
	{
		#region Fields

		private string _company= "";
		private string _licencedTo= "";
		private string _computer="";
		/// <summary>
		/// Defaults to today, so a new instance reports that the licence expires in 0 days.
		/// </summary>
		private DateTime _validTo = DateTime.Today;
		private string _companyDetails = "";
		#endregion
		
		#region Constructors
		public BriveroSecurity()
		{}
		#endregion

		#region Public Properties
		
		/// <summary>
		/// The Company Licence
		/// </summary>
		public string Company
		{
			get{return _company;}
			set{_company = value;}
		}

		/// <summary>
		/// The User Licence
		/// </summary>
		public string LicencedTo
		{
			get{return _licencedTo; }
			set{_licencedTo = value;}
		}

		/// <summary>
		/// The computer registered to
		/// </summary>
		public string Computer
		{
			get{return _computer;}
			set{_computer = value;}
		}

		/// <summary>
		/// The date that expires the licence
		/// </summary>
		public DateTime ValidTo
		{
			get{return _validTo;}
			set{_validTo = value;}
		}
		
		/// <summary>
		/// The company details
		/// </summary>
		public string CompanyDetails
		{
			get{return _companyDetails;}
			set{_companyDetails = value;}
		}

		public string DisplayExpires
		{
			get{
				// Counts whole days between today and ValidTo. Once the date has passed the count
				// is negative, so ten days past shows -10.
				TimeSpan ts = _validTo.Subtract(DateTime.Today);
				return "Licence expires in " + ts.Days.ToString() + " days.";}
		}

		public string DisplayKey
		{
			get{
					StringBuilder sb = new StringBuilder();	
					sb.Append(_validTo.ToShortDateString());
					sb.Append("~");
					sb.Append(_company);
					sb.Append("~");
					sb.Append(_licencedTo);
					sb.Append("~");
					sb.Append(_computer);	
		
					return sb.ToString();
				}
		}

        #endregion

    }
    
}
