namespace Solvelin.Web
{
	/// <summary>What a grid with an account Context shows: the account's holdings, or a profile the user builds.</summary>
	public enum ContextClusterType { None, Portfolio, DynamicProfile }
}
