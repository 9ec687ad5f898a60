using System.Linq;
using GeneralModuleUi.Dto.Validation;
using Xunit;

namespace BelnoVia.Tests.GeneralModuleUi
{
    public class ValidationTests
    {
        private class Sample
        {
            public float Value;
            public float Other;
        }

        /// <summary>
        /// Passes only when the rules for "Value" return no message at all.
        /// </summary>
        private static bool Passes(RuleCollection<Sample> rules, float value) =>
            !rules.Apply(new Sample {Value = value}, "Value").Any();

        [Fact]
        public void StrictRangeKeepsItsBoundsAndNonStrictRejectsThem()
        {
            var strict = new RuleCollection<Sample>();
            strict.AddRange("Value", "Value", 0, 10, x => x.Value);
            var open = new RuleCollection<Sample>();
            // The two trailing false flags make both bounds exclusive, so 0 and 10 fail while 5
            // still passes.
            open.AddRange("Value", "Value", 0, 10, x => x.Value, false, false);

            Assert.True(Passes(strict, 0) && Passes(strict, 10) && Passes(strict, 5));
            // NaN lies outside no bound numerically, yet the strict range is expected to reject
            // it.
            Assert.False(Passes(strict, 10.5f) || Passes(strict, -0.5f) || Passes(strict, float.NaN));
            Assert.False(Passes(open, 0) || Passes(open, 10));
            Assert.True(Passes(open, 5));
        }

        [Fact]
        public void ApplyRunsOnlyTheNamedPropertysRulesUnlessNoNameIsGiven()
        {
            var rules = new RuleCollection<Sample>();
            rules.AddRange("Value", "Value", 0, 1, x => x.Value);
            rules.AddCustom("Other", x => "other failed", x => x.Other > 0);
            var sample = new Sample {Value = 5, Other = -1};

            Assert.Single(rules.Apply(sample, "Value"));
            Assert.Equal(new[] {"other failed"}, rules.Apply(sample, "Other"));
            // A null name runs every rule: 5 exceeds the 0..1 range and Other = -1 fails "> 0",
            // giving 2 messages.
            Assert.Equal(2, rules.Apply(sample, null).Count());
        }

        [Fact]
        public void RangeMessageNamesThePropertyAndTheBounds()
        {
            var rules = new RuleCollection<Sample>();
            // Bounds come from lambdas; with true, false the lower bound is inclusive and the
            // upper exclusive, printed as "< -2; 3 )". 4 is above 3, so exactly one message.
            rules.AddRange("Value", "Focal power", x => -2, x => 3, x => x.Value, true, false);

            var message = rules.Apply(new Sample {Value = 4}, "Value").Single();

            Assert.StartsWith("Focal power ", message);
            Assert.EndsWith("< -2; 3 )", message);
        }
    }
}
