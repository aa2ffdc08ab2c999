/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class Welcome : System.Windows.Forms.Form
	{
	}
}
