using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using _Core;
using Xunit;

namespace GameTests
{
    /// <summary>
    /// The tile-map engine's geometry, entity kinds, movement components and enemy states.
    /// </summary>
    public class EngineTests
    {
        /// <summary>
        /// Each update is one 16 ms step, so 100 units/s moves 1.6 units per frame.
        /// </summary>
        static readonly GameTime Frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));

        [Fact]
        public void CollisionsHitsAndTurnsUseTheRightValues()
        {
            // A center inside the rectangle overlaps it.
            Assert.True(new Circle(new Vector2(50, 50), 10).Intersects(new Rectangle(0, 0, 100, 100)));

            // A line across a square first meets its near edge.
            Polygon square = new Polygon { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, 100), new Vector2(0, 100) };
            // The line crosses the square at X 0 and X 100. The hit nearer its start at (-50, 50)
            // is the one returned.
            Assert.Equal(new Vector2(0, 50), square.ClosestIntersection(new Line(new Vector2(-50, 50), new Vector2(150, 50))));

            // Without turn speed the angle stays.
            Assert.Equal(1.5f, MathsHelper.TurnToFace(Vector2.Zero, new Vector2(0, 1), 1.5f, 0.0f));
        }

        [Fact]
        public void TroopersCiviliansAndThePlayerAreEachTheirOwnKind()
        {
            Entity trooper = new Entity("trooper");
            Entity civilian = new Entity("civilian");
            Entity player = new Entity("player");

            Assert.True(trooper.IsAllyTrooper() && !trooper.IsAllyCivilian());
            Assert.True(civilian.IsAllyCivilian() && !civilian.IsAllyTrooper());
            Assert.False(player.IsAllyTrooper() || player.IsAllyCivilian());
            // The player counts as an ally but is neither trooper nor civilian, so IsAlly is more
            // than the two checks below.
            Assert.True(trooper.IsAlly() && civilian.IsAlly() && player.IsAlly());
        }

        [Fact]
        public void MovementComponentsBounceFollowAndStopWhereTheyShould()
        {
            using TestGame game = TestGame.Start();
            // The updates below run with a current 10 by 10 map set on the game.
            game.MapManager = new MapManager(null);
            game.MapManager.CurrentMap = new Map("test", 10, 10);
            Rectangle bounds = new Rectangle(0, 0, 100, 100);

            // Past the left bound: X is clamped, Y kept, and the X speed turns round.
            Entity rock = new Entity("rock");
            rock.Position = new Vector2(-5, 50);
            rock.Add(new SpatialTranslation2DMoveGravityComponent(rock, new Vector2(-100, 0), bounds));
            rock.Update(Frame);
            // From -5, X ends at the bound plus one 1.6-unit step away from it. The upper limit of
            // 2 shows the speed was reversed.
            Assert.InRange(rock.Position.X, 1.0f, 2.0f);
            Assert.InRange(rock.Position.Y, 50.0f, 51.0f);

            // Below the bottom: Y is clamped, X kept, and the fall turns into a rise.
            Entity drop = new Entity("drop");
            drop.Position = new Vector2(50, 105);
            drop.Add(new SpatialTranslation2DMoveGravityComponent(drop, new Vector2(0, 100), bounds));
            drop.Update(Frame);
            Assert.Equal(50.0f, drop.Position.X);
            // From 105, Y ends one 1.6-unit step above the bound of 100, at 98.4.
            Assert.InRange(drop.Position.Y, 98.0f, 99.0f);

            // A single waypoint is walked to, and the component then ends.
            Entity walker = new Entity("walker");
            walker.MoveToWaypoints(100, new List<Vector2> { new Vector2(10, 0) });
            // Ten frames cover 16 units at speed 100, more than the 10 needed, so an exact stop
            // shows the move does not overshoot.
            for (int i = 0; i < 10; ++i)
            {
                walker.Update(Frame);
            }
            Assert.Equal(new Vector2(10, 0), walker.Position);
            Assert.False(walker.ContainsKey(ComponentCommonNames.movement));

            // A new direction's length ends the move along that direction.
            Entity runner = new Entity("runner");
            runner.MoveToLine(100, new Vector2(50, 0));
            // The runner stops at (0, 10) and not 50 along X, so the new direction replaces the
            // old target and its length is the distance.
            runner.SetDirection(new Vector2(0, 10));
            for (int i = 0; i < 10; ++i)
            {
                runner.Update(Frame);
            }
            Assert.Equal(new Vector2(0, 10), runner.Position);
        }

        /// <summary>
        /// The idle state only counts its updates, so the test can see when the machine has
        /// switched into it.
        /// </summary>
        class WatchedIdleState : EnemyIdleState
        {
            public int updates;

            public override void Update(Entity entity, GameTime gameTime)
            {
                ++updates;
            }
        }

        [Fact]
        public void RangedEnemyWhoseTargetIsOutOfRangeFallsBackToIdle()
        {
            using TestGame game = TestGame.Start();
            Entity player = new Entity("player");
            player.Position = new Vector2(200, 0);
            Map map = new Map("test", 10, 10);
            // The map's player stands 200 units away, which the ranged state must treat as out of
            // range.
            map.LoadContent(new EntityPointer(player));
            game.MapManager = new MapManager(null);
            game.MapManager.CurrentMap = map;

            AnimDB anims = new AnimDB();
            // The component below looks up "zombie" with "idle" in this database, so the record
            // must be set first.
            anims.Set("zombie_anim_idle", new AnimRecordList { new AnimRecord { AnimFrames = new List<AnimFrame> { new AnimFrame { Name = "xboxControllerButtonA" } } } });
            game.Database.Set(AnimDB.key, anims);
            Entity zombie = new Entity("zombie");
            zombie.Add(new AnimatedTexture2DComponent(zombie, ComponentCommonNames.Anim, "zombie", (game.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default"), "idle"));

            WatchedIdleState idle = new WatchedIdleState();
            FsmStateTransitionTable table = new FsmStateTransitionTable();
            table.Add(FsmEvent.EnemyIdle, idle);
            table.Add(FsmEvent.EnemyAttackRanged, new EnemyAttackRangedState());
            // The machine starts in the ranged attack state, not idle.
            zombie.Add(new FiniteStateMachineComponent(zombie, table, FsmEvent.EnemyAttackRanged));

            zombie.Update(Frame);
            zombie.Update(Frame);

            // Across two updates idle runs once, so the switch to idle happens in the first update
            // and the idle state first runs in the second.
            Assert.Equal(1, idle.updates);
        }
    }
}
