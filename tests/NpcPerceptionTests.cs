/*
 * Checks the arc math of NPC perception. CalculateAvailableArcs cuts each danger point's arc out
 * of the full circle and writes the free arcs into the given list. Each arc is centred on the
 * point's direction and is as wide, in degrees, as its last argument.
 * ChooseDirectionToLargestAvailableArcs turns the free arcs into an escape heading. FilterPoints
 * drops interest points that lie outside them, and FindMaximumPriorityWithList then picks one.
 * Angles run clockwise from up, so right is 90 and down is 180.
 */
using Valdalia.NPC.Core;
using Valdalia.NPC.Core.Math;

namespace Tests
{
    public class NpcPerceptionTests
    {
        private static readonly Vector2 Bot = Vector2.zero;

        [Fact]
        public void FreeArcsLieBetweenDangerArcsAndEscapeHeadsIntoTheWidest()
        {
            // Right with width 60 blocks 60..120, and down with width 40 blocks 160..200, which
            // leaves the three expected arcs.
            var dangers = new List<PerceptionPoint>
            {
                new PerceptionPoint(default, -5, new Vector2(1f, 0f), 60f),
                new PerceptionPoint(default, -5, new Vector2(0f, -1f), 40f)
            };
            var free = new List<PerceptionArc>();

            ArcProcessingMath.CalculateAvailableArcs(free, dangers);
            ArcProcessingMath.ChooseDirectionToLargestAvailableArcs(free, out var escape);

            Assert.Equal(new[] { "0-60", "120-160", "200-360" },
                free.Select(arc => $"{arc.StartAngle:0}-{arc.EndAngle:0}").OrderBy(text => text));
            // The middle of 200..360 is 280 degrees clockwise from up.
            Assert.Equal(-0.9848f, escape.x, 3);
            Assert.Equal(0.1736f, escape.y, 3);

            // A later danger arc (115..165) that covers a free arc whole leaves nothing of it.
            dangers.Add(new PerceptionPoint(default, -5, new Vector2(0.6428f, -0.7660f), 50f));
            // The list is emptied so the second pass starts from no arcs.
            free.Clear();
            ArcProcessingMath.CalculateAvailableArcs(free, dangers);
            Assert.Equal(new[] { "0-60", "200-360" }, free.Select(arc => $"{arc.StartAngle:0}-{arc.EndAngle:0}").OrderBy(text => text));
        }

        [Fact]
        public void BestPriorityIsChosenOnlyAmongPointsInsideFreeArcs()
        {
            var dangers = new List<PerceptionPoint> { new PerceptionPoint(default, -5, new Vector2(1f, 0f), 60f) };
            // At 90 degrees this point lies inside the danger's 60..120 arc, so its priority of 9
            // never counts.
            var insideDanger = Interest(new Vector2(10f, 0f), 9);
            var nearWeak = Interest(new Vector2(-4f, 0f), 2);
            // (-6, -6) lies at 225 degrees and (-4, 0) at 270, both inside the free 120..360 arc.
            var farStrong = Interest(new Vector2(-6f, -6f), 3);
            var free = new List<PerceptionArc>();
            var filtered = new List<PerceptionPoint>();

            ArcProcessingMath.CalculateAvailableArcs(free, dangers);
            ArcProcessingMath.FilterPoints(free, new List<PerceptionPoint> { insideDanger, nearWeak, farStrong }, ref filtered);
            // farStrong wins with priority 3 even though nearWeak is closer to Bot.
            var best = ArcProcessingMath.FindMaximumPriorityWithList(Bot, filtered);

            Assert.Equal(2, filtered.Count);
            Assert.Equal(farStrong.Position, best.Position);
        }

        [Fact]
        public void BotInsideADangerColliderEscapesThroughTheGapItsBodySubtends()
        {
            var trap = new GameObject("trap").AddComponent<CircleCollider2D>();
            trap.transform.position = new Vector3(0f, 2f, 0f);
            var free = new List<PerceptionArc>();

            var danger = PerceptionPointsMath.GetNonIntersectedPerceptionPoint(trap, 5f, 1f, 2f, new Vector2(0f, 2f), -3, false);
            ArcProcessingMath.CalculateAvailableArcs(free, new List<PerceptionPoint> { danger });
            ArcProcessingMath.ChooseDirectionToLargestAvailableArcs(free, out var escape);

            // Radius 1 seen from 2 away: 2 * asin(1/2) = 60 degrees, straight away from the trap's centre.
            Assert.Equal(60f, Assert.Single(free).GetAbsAngularWidth(), 3);
            // The escape points down, directly away from the trap's centre at (0, 2).
            Assert.Equal(0f, escape.x, 3);
            Assert.Equal(-1f, escape.y, 3);
        }

        /// <summary>
        /// Interest points are aimed from Bot at the origin, so each direction equals the position;
        /// the width is 10.
        /// </summary>
        private static PerceptionPoint Interest(Vector2 position, int priority) =>
            new PerceptionPoint(position, priority, position - Bot, 10f);
    }
}
