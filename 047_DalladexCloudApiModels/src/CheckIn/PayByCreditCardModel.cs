namespace Dalladex.Cloud.Api.Models.CheckIn
{
	/// <summary>
	/// Represents the information required by the API to pay online for a registration through a third-party
	/// device, e.g. an iPad or Android tablet.
	/// </summary>
	public class PayByCreditCardModel
	{
		/// <summary>
		/// Gets or sets the event organizer credentials.
		/// </summary>
		public CredentialsModel Credentials { get; set; }

		/// <summary>
		/// Gets or sets the details of the credit card used to pay for the registration.
		/// </summary>
		public CreditCardDetailsModel CreditCardDetails { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PayByCreditCardModel"/> class.
		/// </summary>
		/// <param name="credentials"></param>
		/// <param name="creditCardDetails"></param>
		public PayByCreditCardModel(CredentialsModel credentials, CreditCardDetailsModel creditCardDetails)
		{
			// Both references are stored as passed, without null checks, so a null argument leaves
			// the corresponding property null for the API request.
			Credentials = credentials;
			// The card details object is held by reference, so later changes to it by the caller
			// show through this model.
			CreditCardDetails = creditCardDetails;
		}
	}
}
