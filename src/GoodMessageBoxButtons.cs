/*
 * Names four button choices, OK through YesNo, numbered 0 to 3.
 */
namespace KrestikNolik
{
	using System.Windows.Controls;

	public enum GoodMessageBoxButtons : int { OK = 0, OKCancel, Yes, YesNo }
}
