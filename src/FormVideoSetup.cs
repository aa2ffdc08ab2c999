/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormVideoSetup : System.Windows.Forms.Form
	{
	}
}
