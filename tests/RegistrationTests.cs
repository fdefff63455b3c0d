/*
 * Drives the registration checks end to end against a registry key supplied by the ProductKey base
 * through Key, Path and Value. Each test seeds key values, then runs RunMain or
 * RegForm.CheckRegistration inside a Dialogs scope. That scope answers each dialog as it appears
 * with the next scripted handler and collects the dialog texts in Seen. The asserts then check
 * those texts, the return value and the values written back. The online tests point ServiceAddr at
 * a loopback port, which is either served by a helper Python script or left closed.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace RegisterZALVAVIA.Tests
{
	public class RegistrationTests : ProductKey
	{
		const string Release = "InfoPower Studio 2007";

		/// <summary>
		/// Seeds a complete registration whose validation key starts with a capital E, which
		/// RuleTests shows marks it as an email key.
		/// </summary>
		void InstallEmailKey()
		{
			Key.SetValue("Name", "Ann");
			Key.SetValue("Company", "Acme");
			Key.SetValue("RegNo", "IPS-12345");
			Key.SetValue("ValKey", "E1234512345");
		}

		[Fact]
		public void StartWithBadEmailKeyRefuses()
		{
			InstallEmailKey();
			// RegMask is set only here; with it, the start-up run shows a single not-registered
			// message and leaves Checksum at -1.
			Key.SetValue("RegMask", "IPS");
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("Cancel")))
			{
				RunMain(Release, Path);
				Assert.Contains(Release + " is not registered.", Assert.Single(dialogs.Seen));
			}
			Assert.Equal("-1", Value("Checksum"));
		}

		[Fact]
		public void CheckRegistrationWorksOnTheCallersKey()
		{
			InstallEmailKey();
			bool timedOut;
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("Cancel")))
			{
				// The product name passed in is the one used in the corrupt-registry message, and
				// the call writes ValKey2 as a side effect, checked below.
				Assert.False(RegForm.CheckRegistration("MyTool", Path, false, out timedOut));
				Assert.Contains("MyTool registry is corrupt.", Assert.Single(dialogs.Seen));
			}
			Assert.Equal("11111", Value("ValKey2"));
		}

		[Fact]
		public void RegistrationFormShowsKeyRefusesBadKeyAndTakesTrial()
		{
			InstallEmailKey();
			string[] fields = null;
			bool timedOut;
			// Handlers run in order: acknowledge the first message, capture the form fields and
			// register with a wrong validation key, acknowledge the refusal, then switch to a
			// trial.
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("OK"),
				f => {
					fields = new[] { "labelProductName", "NameEdit", "CompanyEdit", "RegNoEdit", "ValKeyEdit" }.Select(n => Dialogs.Find(f, n).Text).ToArray();
					Dialogs.Find(f, "ValKeyEdit").Text = "E0000000000";
					Dialogs.Click("Register")(f);
				},
				Dialogs.Click("OK"),
				f => { Dialogs.Find(f, "RegNoEdit").Text = "trial"; Dialogs.Click("Register")(f); }))
			{
				Assert.True(RegForm.CheckRegistration("MyTool", Path, false, out timedOut));
				// The refusal is the third dialog, after the first message and the registration
				// form.
				Assert.EndsWith("\nInvalid Registration Key or validation key.", dialogs.Seen[2]);
				Assert.Equal(4, dialogs.Seen.Count);
			}
			Assert.Equal(new[] { "MyTool", "Ann", "Acme", "IPS-12345", "E1234512345" }, fields);
			// Typing "trial" in lower case is stored as "Trial", while the name entered earlier
			// stays in the key.
			Assert.Equal("Trial", Value("RegNo"));
			Assert.Equal("Ann", Value("Name"));
		}

		[Fact]
		public void EmailRegistrationShowsKeyBlock()
		{
			InstallEmailKey();
			string[] block = null;
			bool timedOut;
			// Opens the form, asks for the email key block, then clears the registration number
			// and asks again, which must produce the missing-fields message instead of a second
			// block.
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("OK"), Dialogs.Click("Email Reg."),
				f => { block = ((TextBox)Dialogs.Find(f, "KeyID")).Lines; Dialogs.Click("OK")(f); },
				f => { Dialogs.Find(f, "RegNoEdit").Text = ""; Dialogs.Click("Email Reg.")(f); },
				Dialogs.Click("OK"), Dialogs.Click("Cancel")))
			{
				Assert.False(RegForm.CheckRegistration("MyTool", Path, false, out timedOut));
				Assert.EndsWith("\nPlease enter your name, company, and registration number first", dialogs.Seen[4]);
				Assert.Single(dialogs.Seen, s => s.StartsWith("Email Key"));
			}
			// The block frames the product, a user line and the volume ID between begin and end
			// markers.
			Assert.Equal(new[] { "*** BeginKey ***", "MyTool", "Name: Ann,  Company: Acme,  Reg:IPS-12345",
				CheckSumProcs.wwVolumeID(""), "*** EndKey ***" }, block);
			// The volume ID must differ from the all-zero value that HardwareMatch rejects in
			// RuleTests.
			Assert.NotEqual("000000", block[3]);
		}

		/// <summary>
		/// Port 0 makes the OS assign a free port; stopping the listener at once leaves that port
		/// closed for the caller to use.
		/// </summary>
		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// Seeds a validation key without the E prefix, so the check goes to ServiceAddr; exactly
		/// one dialog is expected, answered Cancel, and its text is returned.
		/// </summary>
		string CheckOnlineKey(int port, out bool timedOut)
		{
			Key.SetValue("RegNo", "IPS-12345");
			Key.SetValue("ValKey", "1234512345");
			Key.SetValue("ServiceAddr", "localhost:" + port);
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("Cancel")))
			{
				Assert.False(RegForm.CheckRegistration(Release, Path, false, out timedOut));
				return Assert.Single(dialogs.Seen);
			}
		}

		[Fact]
		public void OnlineKeyIsRefusedByTheServer()
		{
			int port = FreePort();
			ProcessStartInfo start = new ProcessStartInfo("python3", "registration_server.py " + port);
			start.UseShellExecute = false;
			start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
			using (Process server = Process.Start(start))
			{
				try
				{
					// Polls up to 50 times at 100 ms, about five seconds, until the server accepts
					// connections.
					for (int i = 0; i < 50 && !Listening(port); i++)
						System.Threading.Thread.Sleep(100);
					bool timedOut;
					string question = CheckOnlineKey(port, out timedOut);
					Assert.Contains(Release + " is not registered. \n\nInvalid Registration Key\n", question);
					Assert.False(timedOut);
				}
				finally
				{
					// Kill runs in finally so a failed assert does not leave the server process
					// running.
					server.Kill();
				}
			}
		}

		static bool Listening(int port)
		{
			try
			{
				// A refused connection throws SocketException, which is read as not listening yet.
				new TcpClient("127.0.0.1", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		[Fact]
		public void OnlineCheckWithoutServerTimesOut()
		{
			int port = FreePort();
			bool timedOut;
			string question = CheckOnlineKey(port, out timedOut);
			// With nothing listening on the port, the message names the address and timedOut is
			// set.
			Assert.Contains("Unable to connect to registration server. \nlocalhost:" + port, question);
			Assert.True(timedOut);
		}
	}
}
