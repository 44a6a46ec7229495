/*
 * Checks that ProtectedFloat keeps the number given through add and set, and that Messenger<int>
 * reaches listeners by name but throws when none is registered.
 */
using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules of the small types that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void ProtectedFloatKeepsItsNumber()
        {
            var hp = new ProtectedFloat(100f);
            // 100 + (-37.5) = 62.5, which a float holds exactly.
            hp.add(-37.5f);
            Assert.Equal(62.5f, hp.get());
            hp.set(0.1f);
            Assert.True(hp <= 0.1f && hp > 0.09f);
        }

        [Fact]
        public void MessengerDeliversToListenersUntilRemoved()
        {
            int got = 0;
            Action<int> handler = n => got += n;
            // Nothing listens on "rule-test" yet, so a default broadcast must throw.
            Assert.ThrowsAny<Exception>(() => Messenger<int>.Broadcast("rule-test", 1));

            Messenger<int>.AddListener("rule-test", handler);
            Messenger<int>.Broadcast("rule-test", 5);
            Assert.Equal(5, got);

            Messenger<int>.RemoveListener("rule-test", handler);
            // With the handler removed, got stays 5; this mode lets the broadcast pass without
            // throwing.
            Messenger<int>.Broadcast("rule-test", 5, MessengerMode.DONT_REQUIRE_LISTENER);
            Assert.Equal(5, got);
        }
    }
}
