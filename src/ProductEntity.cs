/// <summary>
/// Data row for a product with name, price, point and product_retrive.
/// </summary>
public class ProductEntity:DataRow
{
    public string name;
    public int price;
    public int point;
    public int product_retrive;
}
