using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace _Core
{
    /// <summary>
    /// A grid of square tiles with one int layer per MapLayer, and the entities that live on it.
    /// The obstacle layer holds ObstacleType bits; the shroud layer hides what the player has not
    /// seen yet.
    /// </summary>
    public class Map : IUpdateable, iInputHandler
    {
        /// <summary>
        /// The tiles in sight from one tile, worked out once and kept.
        /// </summary>
        public class CachedPositionsToReveal
        {
            public List<Point> positionsToReveal = new List<Point>();
        }

        public const int MapTileSize = 32;
        public const int NO_SHROUD = 0;
        public const int SHROUDED = 1;
        public static readonly Point INVALID_MAP_POSITION = new Point(-1, -1);
        /// <summary>
        /// Where the player is put in the next map it enters; invalid means the first access point.
        /// </summary>
        public static Point playerMapPositionInNewMap = INVALID_MAP_POSITION;

        /// <summary>
        /// Every tile starts empty and shrouded.
        /// </summary>
        public Map(string _name, int _numTilesX, int _numTilesY)
        {
            this.Name = _name;
            this.NumTilesX = _numTilesX;
            this.NumTilesY = _numTilesY;
            for (int i = 0; i < (int)MapLayer.Max; ++i)
            {
                this.layers[i] = new int[_numTilesX, _numTilesY];
            }
            this.SetMapElements(MapLayer.Shroud, SHROUDED);
        }

        public string Name { get; private set; }
        public int NumTilesX { get; private set; }
        public int NumTilesY { get; private set; }
        public List<MapAccessPoint> MapAccessPoints { get; } = new List<MapAccessPoint>();

        /// <summary>
        /// Rounds down, so positions left of or above the map give negative tiles.
        /// </summary>
        public Point WorldToMap(Vector2 position)
        {
            return new Point((int)Math.Floor(position.X / MapTileSize), (int)Math.Floor(position.Y / MapTileSize));
        }

        /// <summary>
        /// The tile's top left corner, or its centre.
        /// </summary>
        public Vector2 MapToWorld(Point tile, bool centre)
        {
            float offset = centre ? MapTileSize / 2 : 0;
            return new Vector2(tile.X * MapTileSize + offset, tile.Y * MapTileSize + offset);
        }

        public bool InMap(Point tile)
        {
            return tile.X >= 0 && tile.Y >= 0 && tile.X < this.NumTilesX && tile.Y < this.NumTilesY;
        }

        public void SetMapElement(MapLayer layer, int val, Point tile)
        {
            this.layers[(int)layer][tile.X, tile.Y] = val;
        }

        public void SetMapElements(MapLayer layer, int val)
        {
            int[,] tiles = this.layers[(int)layer];
            for (int x = 0; x < this.NumTilesX; ++x)
            {
                for (int y = 0; y < this.NumTilesY; ++y)
                {
                    tiles[x, y] = val;
                }
            }
        }

        /// <summary>
        /// Entity event handler: the sender is the entity's EventHandlerComponent, and the
        /// entity's tile takes the value in the given layer.
        /// </summary>
        public void OnSetMapElements(object sender, System.EventArgs args)
        {
            MapElementEventArgs mapElementArgs = args as MapElementEventArgs;
            this.SetMapElement(mapElementArgs.layer, mapElementArgs.val, (sender as EventHandlerComponent).EntityOwner.PositionTile);
        }

        /// <summary>
        /// True when the tile's obstacle bits share a bit with the mask; outside the map is always
        /// blocked.
        /// </summary>
        public bool IsObstacle(Point tile, int mask)
        {
            return !this.InMap(tile) || 0 != (this.layers[(int)MapLayer.Obstacle][tile.X, tile.Y] & mask);
        }

        /// <summary>
        /// Counts the obstacle tiles on the line between two tiles; ignoreEnds leaves out the two
        /// end tiles, where the looker and its target stand.
        /// </summary>
        public int LineOfSightNumPathfindingObstacleTiles(Point from, Point to, bool ignoreEnds, int mask)
        {
            MathsHelper.BresenhamLine(from, to, this.line);
            int count = 0;
            foreach (Point tile in this.line)
            {
                if (ignoreEnds && (tile == from || tile == to))
                {
                    continue;
                }
                if (this.IsObstacle(tile, mask))
                {
                    ++count;
                }
            }
            return count;
        }

        public bool ClearLineOfSight(Vector2 from, Vector2 to)
        {
            return 0 == this.LineOfSightNumPathfindingObstacleTiles(this.WorldToMap(from), this.WorldToMap(to), false, (int)ObstacleType.Sight);
        }

        /// <summary>
        /// The world rectangles of the tiles holding fixed obstacles.
        /// </summary>
        public List<Rectangle> GetBounds()
        {
            List<Rectangle> bounds = new List<Rectangle>();
            for (int x = 0; x < this.NumTilesX; ++x)
            {
                for (int y = 0; y < this.NumTilesY; ++y)
                {
                    if (0 != (this.layers[(int)MapLayer.Obstacle][x, y] & (int)ObstacleType.PathfindingFixed))
                    {
                        bounds.Add(new Rectangle(x * MapTileSize, y * MapTileSize, MapTileSize, MapTileSize));
                    }
                }
            }
            return bounds;
        }

        public void AddEntity(Entity entity)
        {
            this.entities.Add(entity);
        }

        public int NumEnemies()
        {
            int count = 0;
            foreach (Entity e in this.entities)
            {
                if (e.IsEnemy() && e.isAlive())
                {
                    ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// Enemies oppose allies and the player; everyone else opposes enemies.
        /// </summary>
        private bool IsOpponent(Entity entity, Entity other)
        {
            return other.isAlive() && (entity.IsEnemy() ? other.IsAlly() : other.IsEnemy());
        }

        /// <summary>
        /// The living opponents of the entity, the player among them.
        /// </summary>
        private List<Entity> Opponents(Entity entity)
        {
            List<Entity> opponents = new List<Entity>();
            foreach (Entity e in this.entities)
            {
                if (this.IsOpponent(entity, e))
                {
                    opponents.Add(e);
                }
            }
            if (this.IsOpponent(entity, this.player.e))
            {
                opponents.Add(this.player.e);
            }
            return opponents;
        }

        /// <summary>
        /// The nearest living opponent, or null.
        /// </summary>
        public Entity GetBestEnemyTarget(Entity entity)
        {
            return MathsHelper.GetNearest(entity, this.Opponents(entity));
        }

        /// <summary>
        /// The target is within the entity's sight range with a clear line of sight; a null target
        /// is never seen.
        /// </summary>
        public bool IsAwareOfEntity(Entity entity, Entity target)
        {
            return null != target && (entity.Position - target.Position).Length() <= entity.SightRange && this.ClearLineOfSight(entity.Position, target.Position);
        }

        public bool AnyEnemyNear(Entity entity)
        {
            foreach (Entity e in this.Opponents(entity))
            {
                if (this.IsAwareOfEntity(entity, e))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first living ally or player whose bounds meet the entity's, or null.
        /// </summary>
        public Entity BoundsIntersectsWithAlly(Entity entity)
        {
            if (this.player.e.isAlive() && this.player.e.BoundsIntersects(entity))
            {
                return this.player.e;
            }
            foreach (Entity e in this.entities)
            {
                if (e.IsAlly() && e.isAlive() && e.BoundsIntersects(entity))
                {
                    return e;
                }
            }
            return null;
        }

        /// <summary>
        /// The first living enemy whose bounds meet the entity's, or null.
        /// </summary>
        public Entity BoundsIntersectsWithEnemy(Entity entity)
        {
            foreach (Entity e in this.entities)
            {
                if (e.IsEnemy() && e.isAlive() && e.BoundsIntersects(entity))
                {
                    return e;
                }
            }
            return null;
        }

        public void CreateBloodDrops(Vector2 position, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                this.AddEntity(EntityFactory.CreateBloodDrop(position, count));
            }
        }

        public void CreateBloodyImpact(Vector2 position, float rotation, int size)
        {
            this.AddEntity(EntityFactory.CreateBloodSplatter(position, rotation, size));
        }

        public void CreateWeaponImpact(Vector2 position, float rotation, int size)
        {
            this.AddEntity(EntityFactory.CreateWeaponImpact(position, rotation, size));
        }

        public void CreateWeaponFireEffect(Entity owner)
        {
            this.AddEntity(EntityFactory.CreateWeaponFireEffect(owner));
        }

        public void CreateEntityFallDownDead(Entity entity)
        {
            this.AddEntity(EntityFactory.CreateEntityFallDownDead(entity));
        }

        public void CreateEntityThrownBack(Entity entity, Vector2 direction)
        {
            this.AddEntity(EntityFactory.CreateEntityThrownBack(entity, direction));
        }

        /// <summary>
        /// The tiles within the player's sight range that the tile sees, the tile itself left out;
        /// null outside the map. A sight obstacle is seen but hides what lies behind it.
        /// </summary>
        public CachedPositionsToReveal GetCachedPositionsToReveal(Point tile)
        {
            if (!this.InMap(tile))
            {
                return null;
            }
            CachedPositionsToReveal cached;
            if (!this.cachedPositionsToReveal.TryGetValue(tile, out cached))
            {
                cached = new CachedPositionsToReveal();
                int range = this.player.e.SightRange / MapTileSize;
                for (int x = tile.X - range; x <= tile.X + range; ++x)
                {
                    for (int y = tile.Y - range; y <= tile.Y + range; ++y)
                    {
                        Point p = new Point(x, y);
                        int dx = x - tile.X;
                        int dy = y - tile.Y;
                        if (p != tile && this.InMap(p) && dx * dx + dy * dy <= range * range
                            && 0 == this.LineOfSightNumPathfindingObstacleTiles(tile, p, true, (int)ObstacleType.Sight))
                        {
                            cached.positionsToReveal.Add(p);
                        }
                    }
                }
                this.cachedPositionsToReveal.Add(tile, cached);
            }
            return cached;
        }

        /// <summary>
        /// Sets the shroud of the centre tile and of each given tile.
        /// </summary>
        public void RevealTiles(List<Point> positions, Point centre, int val)
        {
            this.SetMapElement(MapLayer.Shroud, val, centre);
            foreach (Point p in positions)
            {
                this.SetMapElement(MapLayer.Shroud, val, p);
            }
        }

        public void LoadContent(EntityPointer _player)
        {
            this.player = _player;
        }

        public void UnloadContent()
        {
            this.entities.Clear();
            this.cachedPositionsToReveal.Clear();
        }

        /// <summary>
        /// Updates the player and the entities, and reveals what the player sees whenever it
        /// reaches another tile.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            this.player.e.Update(gameTime);
            this.entities.Update(gameTime);

            Point tile = this.WorldToMap(this.player.e.Position);
            if (tile != this.revealedFromTile)
            {
                this.revealedFromTile = tile;
                CachedPositionsToReveal cached = this.GetCachedPositionsToReveal(tile);
                if (null != cached)
                {
                    this.RevealTiles(cached.positionsToReveal, tile, NO_SHROUD);
                }
            }
        }

        /// <summary>
        /// Draws the entities on unshrouded tiles inside the given window of tiles, then the
        /// player. The map has no tile art of its own.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Point startTile, Point numTiles)
        {
            Rectangle window = new Rectangle(startTile.X, startTile.Y, numTiles.X, numTiles.Y);
            foreach (Entity e in this.entities)
            {
                Point tile = this.WorldToMap(e.Position);
                if (window.Contains(tile) && this.InMap(tile) && SHROUDED != this.layers[(int)MapLayer.Shroud][tile.X, tile.Y])
                {
                    e.Draw(spriteBatch);
                }
            }
            this.player.e.Draw(spriteBatch);
        }

        public bool HandleInput(InputState input)
        {
            return this.player.e.HandleInput(input) || this.entities.HandleInput(input);
        }

        /// <summary>
        /// The player takes its obstacle mark with it, so its tile here is cleared.
        /// </summary>
        public void OnLeavingMap()
        {
            if (this.player.e.Flags.Get(EntityFlag.IsMovingObstacle))
            {
                this.SetMapElement(MapLayer.Obstacle, 0, this.player.e.PositionTile);
            }
        }

        private readonly int[][,] layers = new int[(int)MapLayer.Max][,];
        private readonly EntityManager entities = new EntityManager();
        private readonly Dictionary<Point, CachedPositionsToReveal> cachedPositionsToReveal = new Dictionary<Point, CachedPositionsToReveal>();
        private readonly List<Point> line = new List<Point>();
        private EntityPointer player;
        private Point revealedFromTile = INVALID_MAP_POSITION;
    }
}
