/*
 * Owns the named maps, the current map, the player entity and the camera, and tracks whether the
 * level is in progress, won or lost. Each Update advances the current map, centres the scaled view
 * on the player and then rechecks the win/lose state. InitPlayer must run before Add, Update or
 * Draw, since those use PlayerPointer. Add makes the new map current and loads it with the player
 * pointer. The file also declares the animation record types and AnimDB.
 */
namespace _Core {

    public class MapManager : IUpdateable, iDrawableSpriteBatch, iInputHandler {
        public enum State {
            InProgress,
            Captured,
            Dead,
            ExitedLevel,
            Editor
        }

        public MapManager(Campaign _campaign) {
            this.campaign = _campaign;
            this.Scale = new Variant(defaultScale);
            this.DrawOffset = Microsoft.Xna.Framework.Vector2.Zero;
        }

        public virtual void LoadContent() {
        }

        public virtual void UnloadContent() {
            foreach (System.Collections.Generic.KeyValuePair<string, Map> kvp in this.maps) {
                kvp.Value.UnloadContent();
            }
        }

        /// <summary>
        /// Acts only while InProgress: a dead player gives Dead, and once no map holds any enemy
        /// the state becomes Captured.
        /// </summary>
        private void UpdateState() {
            if (State.InProgress == this.state) {
                if (!this.PlayerPointer.e.isAlive()) {
                    this.state = State.Dead;
                } else {
                    foreach (System.Collections.Generic.KeyValuePair<string, Map> kvp in this.maps) {
                        if (kvp.Value.NumEnemies() > 0) {
                            return;
                        }
                    }
                    this.state = State.Captured;
                }
            }
        }

        public virtual void Update(Microsoft.Xna.Framework.GameTime gameTime) {
            this.CurrentMap.Update(gameTime);
            // The player's world position is multiplied by the scale so the camera centres in
            // scaled pixels.
            this.CentreOnPosition(this.PlayerPointer.e.Position * this.Scale.GetFloat());
            this.UpdateState();
        }

        /// <summary>
        /// Needs CurrentMap set. minScale is the smaller of the screen-to-map ratios for width and
        /// height; for example, a 1280-pixel-wide screen over a map 2560 pixels wide gives 0.5. The
        /// scale is clamped between that and 1.0. The visible tile counts are then recomputed as
        /// three more than the whole scaled tiles that fit on screen.
        /// </summary>
        public void SetScale(float f) {
            float minWidth = Resolution.Width / ((float)CurrentMap.NumTilesX * Map.MapTileSize);
            float minHeight = Resolution.Height / ((float)CurrentMap.NumTilesY * Map.MapTileSize);
            this.minScale = System.Math.Min(minWidth, minHeight);
            this.Scale.Set(Microsoft.Xna.Framework.MathHelper.Clamp(f, this.minScale, maxScale));
            this.NumTilesToDrawX = 3 + Resolution.Width / (int)(Map.MapTileSize * this.Scale.GetFloat());
            this.NumTilesToDrawY = 3 + Resolution.Height / (int)(Map.MapTileSize * this.Scale.GetFloat());
        }

        public float ScaleStep() {
            return scaleStep;
        }

        /// <summary>
        /// The offset is the position minus half the screen, clamped between zero and the scaled
        /// map size minus the screen size, then truncated to whole pixels. For example, a position
        /// 100 pixels in with a 640-pixel half width gives -540, which is clamped to 0.
        /// </summary>
        public void CentreOnPosition(Microsoft.Xna.Framework.Vector2 pos) {
            Microsoft.Xna.Framework.Vector2 offset = this.DrawOffset;
            offset.X = pos.X - Resolution.WidthHalf;
            offset.Y = pos.Y - Resolution.HeightHalf;

            float maxOffsetX = this.CurrentMap.NumTilesX * Map.MapTileSize * this.Scale.GetFloat() - Resolution.Width;
            float maxOffsetY = this.CurrentMap.NumTilesY * Map.MapTileSize * this.Scale.GetFloat() - Resolution.Height;

            offset.X = (int)Microsoft.Xna.Framework.MathHelper.Clamp(offset.X, 0.0f, maxOffsetX);
            offset.Y = (int)Microsoft.Xna.Framework.MathHelper.Clamp(offset.Y, 0.0f, maxOffsetY);

            this.DrawOffset = offset;
        }

        public Map Add(string key, Map map) {
            this.maps.Set(key, map);
            // The map is made current before LoadContent runs, and LoadContent receives
            // PlayerPointer, so the player must exist first.
            this.SetMap(key);
            map.LoadContent(this.PlayerPointer);
            return this.maps.Get(key);
        }
        public Map Get(string key) {
            return this.maps.Get(key);
        }
        public virtual void Remove(string key) {
            if (this.ContainsKey(key)) {
                Map map = this.maps.Get(key);
                // Removing the current map leaves CurrentMap null until SetMap is called again.
                if (this.CurrentMap == map) {
                    this.CurrentMap = null;
                }
                this.maps.Remove(key);
            }
        }
        public bool ContainsKey(string key) {
            return this.maps.ContainsKey(key);
        }
        public virtual void SetMap(string key) {
            // OnLeavingMap runs even when key names the current map; the scale resets to default
            // only when the map actually changes.
            if (this.CurrentMap != null) {
                this.CurrentMap.OnLeavingMap();
            }
            if (this.CurrentMap == null || this.CurrentMap.Name != key) {
                this.CurrentMap = this.maps.Get(key);
                this.SetScale(defaultScale);
            }
        }
        public virtual void DrawMapEditor(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch) {
        }
        public Map CurrentMap {
            get { return this.currentMap; }
            set { this.currentMap = value; }
        }
        public Microsoft.Xna.Framework.Vector2 DrawOffset { get; set; }

        public Variant Scale { get; set; }

        public Entity Player { get; protected set; }

        public EntityPointer PlayerPointer { get; set; }

        public bool resetEntities;

        public virtual bool HandleInput(InputState input) {
            return this.CurrentMap.HandleInput(input);
        }

        public virtual bool IsEditor() {
            return false;
        }

        public PathFinder PathFinder {
            get { return this.pathFinder; }
        }

        /// <summary>
        /// The window of tiles is centred on the player's tile and clamped to stay inside the map;
        /// for example, a player on tile 5 with 20 tiles to draw gives -5, which is clamped to 0.
        /// </summary>
        protected virtual Microsoft.Xna.Framework.Point StartTileToDraw() {
            Microsoft.Xna.Framework.Point startTile = this.CurrentMap.WorldToMap(this.PlayerPointer.e.Position);
            startTile.X = startTile.X - this.NumTilesToDrawX / 2;
            startTile.Y = startTile.Y - this.NumTilesToDrawY / 2;
            startTile.X = (int)Microsoft.Xna.Framework.MathHelper.Clamp(startTile.X, 0.0f, this.CurrentMap.NumTilesX - this.NumTilesToDrawX);
            startTile.Y = (int)Microsoft.Xna.Framework.MathHelper.Clamp(startTile.Y, 0.0f, this.CurrentMap.NumTilesY - this.NumTilesToDrawY);
            return startTile;
        }
        protected virtual Microsoft.Xna.Framework.Point NumTilesToDraw() {
            return Temp.Point(this.NumTilesToDrawX, this.NumTilesToDrawY);
        }

        public virtual void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch) {
            this.CurrentMap.Draw(spriteBatch, this.StartTileToDraw(), this.NumTilesToDraw());
        }

        /// <summary>
        /// Map.playerMapPositionInNewMap is static, so it carries the arrival tile across maps.
        /// With none set, the first access point's destination is used. When a position exists, the
        /// cached tiles around it are revealed; otherwise the whole map is shrouded and the player
        /// starts on tile (0,0).
        /// </summary>
        public virtual void OnSetMap(string newMapName) {
            this.SetMap(newMapName);
            if (Map.playerMapPositionInNewMap == Map.INVALID_MAP_POSITION && this.CurrentMap.MapAccessPoints.Count != 0) {
                Map.playerMapPositionInNewMap = this.CurrentMap.MapAccessPoints[0].destinationMapPosition;
            }
            if (Map.playerMapPositionInNewMap != Map.INVALID_MAP_POSITION) {
                Map.CachedPositionsToReveal cachedPosToReveal = this.CurrentMap.GetCachedPositionsToReveal(Map.playerMapPositionInNewMap);
                if (null != cachedPosToReveal) {
                    this.CurrentMap.RevealTiles(cachedPosToReveal.positionsToReveal, Map.playerMapPositionInNewMap, Map.NO_SHROUD);
                }
            }
            else {
                this.CurrentMap.SetMapElements(MapLayer.Shroud, Map.SHROUDED);
                Map.playerMapPositionInNewMap = Microsoft.Xna.Framework.Point.Zero;
            }
            this.Player.Position = this.CurrentMap.MapToWorld(Map.playerMapPositionInNewMap, true);
            this.Player.SetDirection(Microsoft.Xna.Framework.Vector2.Zero);
        }

        public void InitPlayer() {
            this.Player = EntityFactory.CreateEntity("human_player", Microsoft.Xna.Framework.Vector2.Zero, 0.0f, Microsoft.Xna.Framework.Vector2.Zero);
            this.Player.Origin = this.Player.TextureSize / 2;
            this.Player.SetSpeed(this.Player.Speed);
            this.Player.Add(new WeaponsComponent(this.Player));

            // Every VariantDB key starting with "weapon_" whose "purchased_" campaign flag is true
            // becomes a player weapon.
            foreach (System.Collections.Generic.KeyValuePair<string, VariantContainer> kvp in GameBase.ptr.Database.Get(VariantDB.key) as VariantDB) {
                string weaponName = kvp.Key;
                if (weaponName.StartsWith("weapon_") && this.campaign.variants.GetBool("purchased_" + weaponName)) {
                    string ammo = kvp.Value.GetString("ammo_key");
                    this.Player.AddWeapon(weaponName);
                }
            }
            // The player is enabled for drawing and updating before being wrapped in the pointer
            // that maps and states use.
            this.Player.State.canDraw(true);
            this.Player.State.canUpdate(true);
            this.PlayerPointer = new EntityPointer(this.Player);
        }

        public void OnLeave() {
        }

        protected GenericContainer<string, Map> maps = new GenericContainer<string, Map>();
        protected float minScale = 0.1f;
        protected Map currentMap;
        private int NumTilesToDrawX;
        private int NumTilesToDrawY;
        protected const float maxScale = 1.0f;
        protected const float defaultScale = 1.0f;
        protected const float scaleStep = 0.2f;
        private readonly PathFinder pathFinder = new PathFinder();
        private Campaign campaign;

        public State state;
    }

    /// <summary>
    /// One animation frame: a time value and a name.
    /// </summary>
    public class AnimFrame {
        public int Time;
        public string Name;
    }
    public class AnimRecord {
        public AnimOnFinish OnFinish;
        public bool CanBeInterrupted;
        public System.Collections.Generic.List<AnimFrame> AnimFrames;
    }

    public class AnimRecordList : System.Collections.Generic.List<AnimRecord> {
    }

    /// <summary>
    /// Database of AnimRecordList entries, each record holding its frames, its finish behaviour and
    /// whether it can be interrupted; registered under "AnimDB".
    /// </summary>
    public class AnimDB : GenericContainer<string, AnimRecordList>, IDatabase {
        public AnimDB() {
        }

        public string Key() {
            return key;
        }
        public void Validate() {
            SpriteSheet defaultSpriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            foreach (System.Collections.Generic.KeyValuePair<string, AnimRecordList> animRecordListAndName in this) {
                foreach (AnimRecord animRecord in animRecordListAndName.Value) {
                    foreach (AnimFrame animFrame in animRecord.AnimFrames) {
                    }
                }
            }
        }
        public static string key = "AnimDB";
    }

}
