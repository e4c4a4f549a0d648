namespace Dalladex.Cloud.Api.Models.CheckIn
{
	/// <summary>
	/// Represents the details of the credit card used to pay for a registration; see <see cref="PayByCreditCardModel"/>.
	/// </summary>
	public class CreditCardDetailsModel
	{
	}
}
