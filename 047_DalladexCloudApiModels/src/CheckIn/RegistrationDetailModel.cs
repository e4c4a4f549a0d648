using System;
using System.Collections.Generic;

namespace Dalladex.Cloud.Api.Models.CheckIn
{
	/// <summary>
	/// Represents the summary information for a registration to display on the check-in screen when a user's details need to be viewed.
	/// </summary>
	public class RegistrationDetailModel : RegistrationSummaryModel
	{
		/// <summary>
		/// Gets or sets the registrant's email address.
		/// </summary>
		public string Email { get; set; }

		/// <summary>
		/// Gets or sets the date of the registration (as UTC date).
		/// </summary>
		public DateTime? RegistrationDate { get; set; }

		/// <summary>
		/// Gets or sets a dictionary of registrant registration fields where the key is the name of the registration
		/// field (e.g. "First Name") and the value is the value of the field (e.g. "John").
		/// </summary>
		public Dictionary<string, string> RegistrationFields { get; set; }

		/// <summary>
		/// Gets or sets a dictionary of package items assigned to the registrant. The key is the name of the session,
		/// and the value is a list of session item titles assigned to the registrant.
		/// </summary>
		public Dictionary<string, List<string>> Packages { get; set; }

		/// <summary>
		/// Gets or sets the order status (e.g. "Paid").
		/// </summary>
		public string OrderStatus { get; set; }

		/// <summary>
		/// Gets or sets the payment method used to pay for the registration (e.g. "Credit Card.")
		/// </summary>
		public string PaymentMethod { get; set; }

		/// <summary>
		/// Gets or sets the order total, in the order's currency type.
		/// </summary>
		public string OrderTotal { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not credit card payment is allowed. If this flag is true, then a pay
		/// by credit card button should be displayed allowing the user to swipe their credit card.
		/// </summary>
		public bool AllowPayByCreditCard { get; set; }

		/// <summary>
		/// Gets or sets a flag indicating whether or not the credit card billing address is required for payment.
		/// </summary>
		public bool IsCreditCardBillingAddressRequired { get; set; }
	}
}
