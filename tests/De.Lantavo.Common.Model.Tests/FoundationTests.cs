/*
 * Checks GetValueEqualized with an id comparer. A candidate that has the current font's id leaves
 * the current instance in place but takes on its name. A candidate with another id replaces the
 * current font and hands the old instance to the removal callback.
 */
using System.Collections.Generic;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    /// <summary>
    /// The rule the job graphs rest on when they are equalized: an entity is kept by id.
    /// </summary>
    public class FoundationTests
    {
        [Fact]
        public void GetValueEqualized_KeepsTheInstanceForTheSameId_ElseTakesTheOtherAndReportsTheOld()
        {
            var current = new LantavoFont { Name = "Arial" };
            var sameId = new LantavoFont { Id = current.Id, Name = "Courier" };
            var otherId = new LantavoFont { Name = "Times" };
            var removed = new List<object>();

            var kept = LantavoEqualityTools.GetValueEqualized(current, sameId, LantavoFont.IdComparer, removed.Add);
            var replaced = LantavoEqualityTools.GetValueEqualized(current, otherId, LantavoFont.IdComparer, removed.Add);

            Assert.Same(current, kept);
            Assert.Equal("Courier", current.Name);
            Assert.Same(otherId, replaced);
            // Only the replacement reports to removed; keeping by id reports nothing, so the list
            // holds current exactly once.
            Assert.Equal(new object[] { current }, removed);
        }
    }
}
