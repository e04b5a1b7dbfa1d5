/*
 * With the newest reply last, the trailing run of missed replies sets the grade in these
 * five-entry cases: none EXCELLENT, one GOOD, two MEDIUM, three POOR, five DISCONNECTED; an early
 * miss followed by four replies still grades EXCELLENT.
 */
namespace CommonLib.Tests
{
	using Xunit;
	using Strength = MessageUtils.SignalStrength;

	public class SignalStrengthLogicTests
	{
		[Fact]
		public void GradesTheHistoryWithTheNewestReplyLast()
		{
			Assert.Equal(Strength.EXCELLENT, SignalStrengthLogic.getSignalStrength(new[] { true, true, true, true, true }));
			Assert.Equal(Strength.DISCONNECTED, SignalStrengthLogic.getSignalStrength(new[] { false, false, false, false, false }));
			Assert.Equal(Strength.EXCELLENT, SignalStrengthLogic.getSignalStrength(new[] { false, true, true, true, true }));
			Assert.Equal(Strength.GOOD, SignalStrengthLogic.getSignalStrength(new[] { true, true, true, true, false }));
			Assert.Equal(Strength.MEDIUM, SignalStrengthLogic.getSignalStrength(new[] { true, true, true, false, false }));
			Assert.Equal(Strength.POOR, SignalStrengthLogic.getSignalStrength(new[] { true, true, false, false, false }));
			// A six-entry history grades DISCONNECTED even though every reply is present.
			Assert.Equal(Strength.DISCONNECTED, SignalStrengthLogic.getSignalStrength(new[] { true, true, true, true, true, true }));
		}
	}
}
