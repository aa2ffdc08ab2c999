/*
 * The licence list's round trip as a licence file carries it: Encrypt, the text written as one
 * line with the Windows line end the program's users' files have, read back whole (Decrypt drops
 * the last two characters), Decrypt; then VerifyLicence on what was read. Dates are written in the
 * current culture and parsed as en-GB, so the test runs in en-GB like the program's UK users.
 */
namespace AutoTest.Tests
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Threading;
	using Xunit;

	public class LicenceTests
	{
		[Fact]
		public void LicencesSurviveTheFileRoundTrip()
		{
			CultureInfo oCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
			string sPath = Path.GetTempFileName();
			try
			{
				CLicences oLicences = new CLicences();
				oLicences.Add(new CLicence { PartNumber = "AT-01", CheckCode = "C1", Download = true, IssueDate = new DateTime(2006, 11, 6), ExpiryDate = new DateTime(2007, 1, 31) });
				oLicences.Add(new CLicence { PartNumber = "AT-02", CheckCode = "C2", IssueDate = new DateTime(2006, 12, 25), ExpiryDate = new DateTime(2008, 2, 13) });
				using (StreamWriter oWriter = new StreamWriter(sPath))
				{
					oWriter.NewLine = "\r\n";
					oWriter.WriteLine(oLicences.Encrypt());
				}
				CLicences oRead = new CLicences();
				oRead.Decrypt(File.ReadAllText(sPath));
				Assert.Equal(2, oRead.Count);
				for (int i = 0; i < 2; i++)
					Assert.Equal(oLicences[i].ToString(), oRead[i].ToString());
				Assert.Equal(new DateTime(2008, 2, 13), ((CLicence)oRead[1]).ExpiryDate);
				Assert.Same(oRead[1], oRead.VerifyLicence("AT-02", "C2"));
				Assert.Null(new CLicences().VerifyLicence("AT-01", "C1"));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = oCulture;
				File.Delete(sPath);
			}
		}
	}
}
