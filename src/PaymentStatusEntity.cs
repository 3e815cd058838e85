/// <summary>
/// Data row telling whether the payment server is valid, with an error text.
/// </summary>
public class PaymentStatusEntity:DataRow
{
    public bool payment_server_isvalid;
    public string error;
}
