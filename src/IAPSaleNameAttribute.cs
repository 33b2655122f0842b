/// <summary>
/// Class-level attribute that carries a sale name string, read back through SaleName.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Class)]
public class IAPSaleNameAttribute : System.Attribute {
	private string m_sale_name = string.Empty;
	
	public IAPSaleNameAttribute(string name) {
		this.m_sale_name = name;
	}
	
	public string SaleName {
		get { return this.m_sale_name; }
	}
}
