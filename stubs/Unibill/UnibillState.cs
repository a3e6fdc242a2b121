// Stand-in for Unibill's UnibillState: how the biller came up.
public enum UnibillState
{
	SUCCESS,
}
