/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormHPprompt : System.Windows.Forms.Form
	{
	}
}
