/*
 * SKELETON: to be written.
 */
namespace AutoTest
{
	using System;
	using System.Windows.Forms;

	public class FormLogon : System.Windows.Forms.Form
	{
		public event LogonEventHandler m_evLogon;
	}
}
