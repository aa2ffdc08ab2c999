/*
 * Calls the registration web service client (WSregister.Service) against the stand-in service
 * (stubs/SoapService), which each test starts with mono on a free loopback port, serving the
 * sample pictures folder, and ends when the test is done. The client reaches it through its Url.
 */
namespace AutoTest.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Web.Services.Protocols;
	using AutoTest.WSregister;
	using Xunit;

	public class ServiceTests : IDisposable
	{
		private Process m_oServer;
		private Service m_oService = new Service();
		private string m_sFolder = Path.Combine(WorkFolder.RepoRoot, "data/pics");

		public ServiceTests()
		{
			TcpListener oFreePort = new TcpListener(IPAddress.Loopback, 0);
			oFreePort.Start();
			int iPort = ((IPEndPoint)oFreePort.LocalEndpoint).Port;
			oFreePort.Stop();
			ProcessStartInfo oStart = new ProcessStartInfo("mono", "SoapServiceStandIn.exe " + iPort + " \"" + m_sFolder + "\"");
			oStart.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			oStart.UseShellExecute = false;
			oStart.RedirectStandardOutput = true;
			m_oServer = Process.Start(oStart);
			// The first line says it listens; the rest (one line a request) is read off unseen.
			m_oServer.StandardOutput.ReadLine();
			m_oServer.StandardOutput.ReadToEndAsync();
			m_oService.Url = "http://127.0.0.1:" + iPort + "/Service.asmx";
		}

		public void Dispose()
		{
			m_oServer.Kill();
			m_oServer.WaitForExit();
		}

		[Fact]
		public void EveryOperationAnswersThroughTheClient()
		{
			string sTransId = "T" + Guid.NewGuid().ToString("N");
			Assert.Equal("unpaid", m_oService.LogPayment("key", sTransId, "A. Learner & <Co>", "AT-01", "19.99"));
			Assert.Equal(sTransId, m_oService.EnumerateTransactions("key"));
			Assert.Equal(new string[] { sTransId, "A. Learner & <Co>", "AT-01", "19.99", "unpaid" }, m_oService.DownloadTransactionDetails(sTransId));
			Assert.Equal(new string[] { "Unknown transaction T0" }, m_oService.DownloadTransactionDetails("T0"));
			Assert.StartsWith("Refused", m_oService.Register(sTransId));
			IAsyncResult oCall = m_oService.BeginResetRegisterCount("key", sTransId, null, null);
			Assert.StartsWith("Refused", m_oService.EndResetRegisterCount(oCall));
			Assert.Contains("aardvark1.bin", m_oService.EnumerateFilesForDownload(sTransId, "pics", "AT-01"));
			// Slice after slice from the offset reached, until an empty one.
			MemoryStream oFile = new MemoryStream();
			byte[] arrSlice;
			while ((arrSlice = m_oService.GetFileSlice(sTransId, "pics", "AT-01", "aardvark1.bin", (int)oFile.Length)).Length > 0)
				oFile.Write(arrSlice, 0, arrSlice.Length);
			Assert.Equal(File.ReadAllBytes(Path.Combine(m_sFolder, "aardvark1.bin")), oFile.ToArray());
		}

		[Fact]
		public void ServiceFaultsReachTheCaller()
		{
			SoapException ex = Assert.ThrowsAny<SoapException>(() => m_oService.GetFileSlice("T0", "pics", "AT-01", "missing.bin", 0));
			Assert.Contains("missing.bin", ex.Message);
			// Begin returns; the fault comes out of End.
			IAsyncResult oCall = m_oService.BeginGetFileSlice("T0", "pics", "AT-01", "missing.bin", 0, null, null);
			Assert.ThrowsAny<SoapException>(() => m_oService.EndGetFileSlice(oCall));
		}
	}
}
