/*
 * Runs the start-up path for trial registrations and checks the trial clock that is stored in
 * ValKey4 as a day count. Each test first starts a trial with RegNo set to "Trial", then runs
 * again to see the expiry or reminder dialog.
 */
using System;
using Xunit;

namespace RegisterZALVAVIA.Tests
{
	public class TrialTests : ProductKey
	{
		/// <summary>
		/// Day count from the same fixed epoch that the first trial run writes to ValKey4.
		/// </summary>
		static int Today
		{
			get { return (DateTime.Today - new DateTime(2000, 1, 1)).Days; }
		}

		[Fact]
		public void TrialStartsThenRefusesOnceExpired()
		{
			Key.SetValue("RegNo", "Trial");
			using (Dialogs dialogs = new Dialogs())
			{
				RunMain("MyTool 2007", Path);
				Assert.Empty(dialogs.Seen);
			}
			Assert.Equal(Today, Value("ValKey4"));
			Assert.Equal("1", Value("Checksum"));

			// Moving the start back 31 days ends the trial: the message reports 0 days left and
			// Checksum becomes -1.
			Key.SetValue("ValKey4", Today - 31);
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("No")))
			{
				RunMain("MyTool 2007", Path);
				Assert.StartsWith("MyTool 2007 Trial has expired!\nYou have 0 days left in your trial.", Assert.Single(dialogs.Seen));
			}
			Assert.Equal("-1", Value("Checksum"));
		}

		[Fact]
		public void ReminderOpensOrderingFormForTrialVersion()
		{
			const string product = "InfoPower Studio 2007 Trial";
			Key.SetValue("RegNo", "Trial");
			// The first run starts the trial silently; on the second run the reminder's Yes opens
			// the ordering form, whose product label shows the full product name.
			RunMain(product, Path);
			string label = null;
			using (Dialogs dialogs = new Dialogs(Dialogs.Click("Yes"), f => { label = Dialogs.Find(f, "labelProductName").Text; Dialogs.Click("OK")(f); }))
			{
				RunMain(product, Path);
				Assert.Equal(2, dialogs.Seen.Count);
				Assert.Contains("You have 30 days left in your trial.", dialogs.Seen[0]);
			}
			Assert.Equal(product, label);
			Assert.Equal("1", Value("Checksum"));
		}
	}
}
