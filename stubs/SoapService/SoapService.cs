/*
 * STAND-IN for the vendor's registration web service (Service.asmx), which can't be had. A console
 * program, "SoapServiceStandIn.exe <port> <download folder>", that answers on
 * http://127.0.0.1:<port>/ the seven operations WSregister.Service sends, as SOAP 1.1 in the
 * document/literal wrapped form: the request body holds one element named after the operation in
 * the service namespace, one child per parameter; the answer is <XResponse><XResult>, a string[]
 * as <string> children and a byte[] as base64. Register and ResetRegisterCount always refuse.
 * LogPayment answers "unpaid" and records the transaction in memory for EnumerateTransactions (the
 * ids, comma separated) and DownloadTransactionDetails; an unknown transaction gets a plain answer
 * saying so. EnumerateFilesForDownload lists the files of the download folder and GetFileSlice
 * returns up to SliceSize bytes of one of them from the offset asked, none past its end. Access
 * keys, part numbers and the folder argument are not checked. Any failure (an unknown operation,
 * a missing file) comes back as a SOAP fault.
 */
namespace AutoTest
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Xml;

	public class SoapService
	{
		private const string ServiceNamespace = "http://www.velsanex.example/webservices/";
		private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
		private const int SliceSize = 16384;

		private string m_sFolder;
		// Transaction id -> { id, name, part number, price, state }, as LogPayment received them.
		private Dictionary<string, string[]> m_dictTransactions = new Dictionary<string, string[]>();

		public static void Main(string[] args)
		{
			new SoapService(args[1]).Run(int.Parse(args[0]));
		}

		public SoapService(string sFolder)
		{
			m_sFolder = sFolder;
		}

		/// <summary>Answers one request at a time until the process is ended.</summary>
		public void Run(int iPort)
		{
			HttpListener oListener = new HttpListener();
			oListener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
			oListener.Start();
			Console.WriteLine("Listening on http://127.0.0.1:" + iPort + "/Service.asmx, serving " + m_sFolder);
			while (true)
			{
				HttpListenerContext oContext = oListener.GetContext();
				string sOperation = "";
				object oResult;
				try
				{
					XmlDocument oRequest = new XmlDocument();
					oRequest.Load(oContext.Request.InputStream);
					XmlElement oCall = (XmlElement)oRequest.GetElementsByTagName("Body", SoapNamespace)[0].FirstChild;
					sOperation = oCall.LocalName;
					Console.WriteLine(oContext.Request.Headers["SOAPAction"]);
					oResult = Answer(sOperation, oCall);
				}
				catch (Exception ex)
				{
					oResult = ex;
				}
				Reply(oContext.Response, sOperation, oResult);
			}
		}

		private object Answer(string sOperation, XmlElement oCall)
		{
			switch (sOperation)
			{
				case "LogPayment":
					string sTransId = Arg(oCall, "TransId");
					m_dictTransactions[sTransId] = new string[] { sTransId, Arg(oCall, "Name"), Arg(oCall, "PartNo"), Arg(oCall, "Price"), "unpaid" };
					return "unpaid";
				case "Register":
				case "ResetRegisterCount":
					return "Refused: this stand-in registers nothing (transaction " + Arg(oCall, "sTransId") + ")";
				case "EnumerateTransactions":
					return String.Join(",", new List<string>(m_dictTransactions.Keys).ToArray());
				case "DownloadTransactionDetails":
					if (m_dictTransactions.ContainsKey(Arg(oCall, "sTransId")))
						return m_dictTransactions[Arg(oCall, "sTransId")];
					return new string[] { "Unknown transaction " + Arg(oCall, "sTransId") };
				case "EnumerateFilesForDownload":
					string[] arrFiles = Directory.GetFiles(m_sFolder);
					for (int i = 0; i < arrFiles.Length; i++)
						arrFiles[i] = Path.GetFileName(arrFiles[i]);
					Array.Sort(arrFiles);
					return arrFiles;
				case "GetFileSlice":
					using (FileStream oFile = File.OpenRead(Path.Combine(m_sFolder, Path.GetFileName(Arg(oCall, "sFile")))))
					{
						oFile.Seek(int.Parse(Arg(oCall, "iOffset")), SeekOrigin.Begin);
						byte[] arrSlice = new byte[Math.Max(0, Math.Min(SliceSize, oFile.Length - oFile.Position))];
						oFile.Read(arrSlice, 0, arrSlice.Length);
						return arrSlice;
					}
			}
			throw new InvalidOperationException("Unknown operation " + sOperation);
		}

		private static string Arg(XmlElement oCall, string sName)
		{
			return oCall[sName, ServiceNamespace].InnerText;
		}

		/// <summary>Writes the operation's answer, or a SOAP fault for an exception.</summary>
		private static void Reply(HttpListenerResponse oResponse, string sOperation, object oResult)
		{
			MemoryStream oStream = new MemoryStream();
			XmlWriterSettings oSettings = new XmlWriterSettings();
			oSettings.Encoding = new UTF8Encoding(false);
			using (XmlWriter oWriter = XmlWriter.Create(oStream, oSettings))
			{
				oWriter.WriteStartElement("soap", "Envelope", SoapNamespace);
				oWriter.WriteStartElement("soap", "Body", SoapNamespace);
				if (oResult is Exception)
				{
					oResponse.StatusCode = 500;
					oWriter.WriteStartElement("soap", "Fault", SoapNamespace);
					oWriter.WriteElementString("faultcode", "", "soap:Server");
					oWriter.WriteElementString("faultstring", "", ((Exception)oResult).Message);
					oWriter.WriteElementString("detail", "", "");
				}
				else
				{
					oWriter.WriteStartElement(sOperation + "Response", ServiceNamespace);
					oWriter.WriteStartElement(sOperation + "Result", ServiceNamespace);
					if (oResult is byte[])
						oWriter.WriteBase64((byte[])oResult, 0, ((byte[])oResult).Length);
					else if (oResult is string[])
						foreach (string s in (string[])oResult)
							oWriter.WriteElementString("string", ServiceNamespace, s);
					else
						oWriter.WriteString((string)oResult);
				}
				oWriter.WriteEndDocument();
			}
			oResponse.ContentType = "text/xml; charset=utf-8";
			oResponse.ContentLength64 = oStream.Length;
			oResponse.OutputStream.Write(oStream.ToArray(), 0, (int)oStream.Length);
			oResponse.Close();
		}
	}
}
