/// <summary>
/// Integer dialog answers: 0 for none, 2 for no.
/// </summary>
public static class DialogResult
{
	public const int None = 0;
	public const int No = 2;
}
