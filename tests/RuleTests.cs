/*
 * Checks the decision helpers directly, with no registry or dialogs involved. It covers which
 * product names count as release or trial builds, the capital-E email-key prefix, and the inputs
 * CheckSumValid and GenerateUserKey refuse.
 */
using Xunit;

namespace RegisterZALVAVIA.Tests
{
	public class RuleTests
	{
		[Fact]
		public void ProductNamesDecideReleaseAndTrial()
		{
			// Only the listed product families qualify; any other product name returns false for
			// both checks, even when it contains Trial.
			Assert.True(RegForm.IsDelphiReleaseVersion("1stClass Studio 2006"));
			Assert.False(RegForm.IsDelphiReleaseVersion("InfoPower Studio 2007 TRIAL"));
			Assert.False(RegForm.IsDelphiReleaseVersion("MyTool 2007"));
			Assert.True(RegForm.IsDelphiTrialVersion("InfoPower Studio 2007 TRIAL"));
			Assert.False(RegForm.IsDelphiTrialVersion("1stClass Studio 2006"));
			Assert.False(RegForm.IsDelphiTrialVersion("MyTool Trial"));
		}

		[Fact]
		public void EmailKeysStartWithCapitalE()
		{
			Assert.True(RegForm.IsEmailKey("E1234512345"));
			Assert.False(RegForm.IsEmailKey("e1234512345"));
			Assert.False(RegForm.IsEmailKey(""));
		}

		[Fact]
		public void ChecksumRefusesWhatItCannotMatch()
		{
			Assert.False(CheckSumProcs.CheckSumValid("IPS-", "E1234512345", 1983, true));
			Assert.False(CheckSumProcs.CheckSumValid("IPS-12345", "E0000000000", 1983, true));
			Assert.False(CheckSumProcs.CheckSumValid("IPS-12X45", "E0000000000", 1983, true));
			// The last argument decides whether a Trial registration passes: true refuses it,
			// false accepts it.
			Assert.False(CheckSumProcs.CheckSumValid("Trial", "", 1983, true));
			Assert.True(CheckSumProcs.CheckSumValid("Trial", "", 1983, false));
			// A registration number with nothing after the dash yields an empty key.
			Assert.Equal("", CheckSumProcs.GenerateUserKey("IPS-", "123", 1983));
			Assert.False(RegForm.HardwareMatch("000000"));
		}
	}
}
