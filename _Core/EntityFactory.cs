/*
 * Builds game entities of several kinds: plain sprites, text, projectiles, data-driven map
 * entities, short-lived effects, corpses and UI buttons. Most builders start from the private
 * CreateSprite(key, position) or from Create, then attach components such as textures, animations,
 * state machines and input handlers. Shared data comes through the GameBase.ptr singleton: the
 * variant database, the "default" sprite sheet, the texture manager, the map manager and the
 * random source. CreateEntity reads an entity's variant container to choose its components,
 * behaviour states, obstacle events and tint, and returns it hidden and frozen. The effect and
 * corpse builders flag their entities as map inhabitants and call FadeAndDie with a time fixed per
 * effect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace _Core
{
    /// <summary>
    /// Every member is static and the class has no fields, so any builder that needs data reaches
    /// it through GameBase.ptr.
    /// </summary>
    public class EntityFactory
    {
        /// <summary>
        /// The CreateSprite overloads call this, and so do the text, effect, corpse and UI builders
        /// through them; CreateEntity instead uses the constructor that also takes the variants.
        /// </summary>
        public static Entity Create(string key)
        {
            return new Entity(key);
        }

        /// <summary>
        /// Places the entity but adds no drawing component, leaving that to the caller. Because its
        /// parameters are (string, Vector2), a call with only a key and a position resolves here,
        /// not to a public overload.
        /// </summary>
        private static Entity CreateSprite(string key, Vector2 position)
        {
            Entity entity = Create(key);
            entity.Position = position;

            return entity;
        }

        /// <summary>
        /// Draws the whole texture around the given origin; the position is left at whatever Entity
        /// starts with.
        /// </summary>
        public static Entity CreateSprite(string key, Texture2D texture, Vector2 origin)
        {
            Entity entity = Create(key);

            entity.Add(new Texture2DComponent(entity, texture, origin));

            return entity;
        }

        /// <summary>
        /// Like the overload above, but the component gets sourceRectangle, so only that region of
        /// the texture is used.
        /// </summary>
        public static Entity CreateSprite(string key, Texture2D texture, Vector2 origin, Rectangle sourceRectangle)
        {
            Entity entity = Create(key);
            entity.Add(new Texture2DSubTextureComponent(entity, texture, origin, sourceRectangle));
            return entity;
        }

        /// <summary>
        /// Places the entity at zero and passes a zero origin to the texture component.
        /// </summary>
        public static Entity CreateSprite(string key, Texture2D texture)
        {
            Entity entity = EntityFactory.CreateSprite(key, Vector2.Zero);
            entity.Add(new Texture2DComponent(entity, texture, Temp.Vector2(0, 0)));

            return entity;
        }

        public static Entity CreateSprite(string key, Texture2D texture, Vector2 position, Vector2 origin)
        {
            Entity entity = EntityFactory.CreateSprite(key, position);

            entity.Add(new Texture2DComponent(entity, texture, origin));

            return entity;
        }

        /// <summary>
        /// The image is looked up by textureName in the sprite sheet. The projectile and
        /// sprite-sheet UI builders go through this overload.
        /// </summary>
        public static Entity CreateSprite(string key, SpriteSheet spriteSheet, string textureName, Vector2 position, float rotation)
        {
            Entity entity = EntityFactory.CreateSprite(key, position);
            entity.Rotation = rotation;

            entity.Add(EntityFactory.NewTexture2DSpriteSheetComponent(entity, spriteSheet, textureName));

            return entity;
        }

        /// <summary>
        /// The entity has no texture; the DrawStringComponent alone draws str with the given color
        /// and justification.
        /// </summary>
        public static Entity CreateText(string key, FontType fontType, Vector2 position, string str, Color color, StringJustified justified)
        {
            Entity entity = EntityFactory.CreateSprite(key, position);
            entity.Add(new DrawStringComponent(entity, fontType, str, color, justified));

            return entity;
        }

        /// <summary>
        /// Shorthand for the overload above with left justification.
        /// </summary>
        public static Entity CreateText(string key, FontType fontType, Vector2 position, string str, Color color)
        {
            return CreateText(key, fontType, position, str, color, StringJustified.Left);
        }

        // Projectile
        public static Entity CreateSpriteProjectile(Entity firedByEntity, string key, Vector2 position, Vector2 direction, string textureName, SpriteSheet spriteSheet)
        {
            // The key serves as both entity key and variant key, while textureName only picks the
            // image; rotation starts at 0.
            Entity entity = EntityFactory.CreateSprite(key, spriteSheet, textureName, position, 0f);
            // The variants must be set before Move, because Move reads entity.Speed.
            entity.VariantsDB = (GameBase.ptr.Database.Get(VariantDB.key) as VariantDB).Get(key);
            entity.Flags.Set(EntityFlag.IsMapInhabitant, true);
            entity.Move(entity.Speed, direction);

            // The machine has one state and starts on FsmEvent.EnemyProjectile. That event is used
            // for shots from either side, and the bool passed to ProjectileState is what tells
            // them apart.
            FsmStateTransitionTable table = new FsmStateTransitionTable();
            // firedByEntity decides the projectile's side, so an enemy's shot is set up as an
            // enemy projectile.
            table.Add(FsmEvent.EnemyProjectile, new _Core.ProjectileState(firedByEntity.IsEnemy()));
            entity.Add(new _Core.FiniteStateMachineComponent(entity, table, FsmEvent.EnemyProjectile));

            return entity;
        }

        /// <summary>
        /// Returns null when the key has no variants. A returned entity starts neither drawn nor
        /// updated, so the caller must enable both.
        /// </summary>
        public static Entity CreateEntity(string key, Vector2 position, float rotation, Vector2 origin)
        {
            // ContainsKey is checked first, so an unknown key skips Get and reaches the final
            // return null.
            if ((GameBase.ptr.Database.Get(VariantDB.key) as VariantDB).ContainsKey(key))
            {
                VariantContainer variants = (GameBase.ptr.Database.Get(VariantDB.key) as VariantDB).Get(key);

                // A key that maps to a null container also ends in null.
                if (variants != null)
                {
                    Entity entity = new Entity(key, variants);

                    // Origin is set before any component is added because the texture component
                    // below reads entity.Origin.
                    entity.Origin = origin;
                    entity.Rotation = rotation;
                    entity.Position = position;

                    Map map = GameBase.ptr.MapManager.CurrentMap;

                    // A static texture is added only when the variants name one, and the name is
                    // resolved through the texture manager.
                    if (variants.ContainsKey(VariantCommonNames.texture))
                    {
                        Texture2D texture = GameBase.ptr.TextureManager.Get(variants.GetString(VariantCommonNames.texture));
                        entity.Add(new Texture2DComponent(entity, texture, entity.Origin));
                    }

                    // Every animation is taken from the "default" sprite sheet and starts on
                    // "idle".
                    SpriteSheet spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");

                    // The Anim and AnimUpperBody checks are independent, so an entity can get
                    // zero, one or two animated components, each registered under its variant
                    // name.
                    if (variants.ContainsKey(ComponentCommonNames.Anim))
                    {
                        string animationSet = variants.GetString(ComponentCommonNames.Anim);
                        AnimatedTexture2DComponent texture2DComponent = EntityFactory.NewAnimatedTexture2DComponent(entity, ComponentCommonNames.Anim, animationSet, spriteSheet, "idle");
                        entity.Add(texture2DComponent);
                    }

                    if (variants.ContainsKey(ComponentCommonNames.AnimUpperBody))
                    {
                        string animationSet = variants.GetString(ComponentCommonNames.AnimUpperBody);
                        AnimatedTexture2DComponent texture2DComponent = EntityFactory.NewAnimatedTexture2DComponent(entity, ComponentCommonNames.AnimUpperBody, animationSet, spriteSheet, "idle");
                        entity.Add(texture2DComponent);
                    }

                    // The enemy test comes first, so an entity that is both enemy and ally gets
                    // only the enemy machine. Enemies start on EnemyIdle, with states for idling,
                    // moving to the attack target and one attack kind.
                    if (entity.IsEnemy())
                    {
                        FsmStateTransitionTable table = new FsmStateTransitionTable();
                        table.Add(FsmEvent.EnemyIdle, new _Core.EnemyIdleState());
                        table.Add(FsmEvent.EnemyMoveToAttackTarget, new _Core.EnemyMoveToAttackTargetState());
                        // An enemy gets either a ranged or a melee attack state, never both.
                        // Having a "rangedFire" variant selects the ranged one.
                        if (variants.ContainsKey("rangedFire"))
                        {
                            table.Add(FsmEvent.EnemyAttackRanged, new _Core.EnemyAttackRangedState());
                        }
                        else
                        {
                            table.Add(FsmEvent.EnemyAttackMelee, new _Core.EnemyAttackMeleeState());
                        }
                        entity.Add(new FiniteStateMachineComponent(entity, table, FsmEvent.EnemyIdle));
                    }
                    else if (entity.IsAlly() && !entity.isPlayer())
                    {
                        // Non-player allies get a single state built with the map manager's player
                        // pointer. Players get no state machine here.
                        EntityPointer playerPointer = GameBase.ptr.MapManager.PlayerPointer;
                        FsmStateTransitionTable table = new FsmStateTransitionTable();
                        table.Add(FsmEvent.AllyBehaviour, new _Core.AllyBehaviourState(playerPointer));
                        entity.Add(new FiniteStateMachineComponent(entity, table, FsmEvent.AllyBehaviour));

                        // Only allies reach this check, so enemies never get a WeaponsComponent
                        // from this method.
                        if (entity.VariantsDB.ContainsKey(VariantCommonNames.IsArmed))
                        {
                            entity.Add(new WeaponsComponent(entity));
                            // Every armed ally gets the same fixed weapon key.
                            entity.AddWeapon("weapon_ak47");
                        }
                    }

                    // Obstacle marking is skipped in the editor and when no map is loaded.
                    if (GameBase.ptr.MapManager.CurrentMap != null && !GameBase.ptr.MapManager.IsEditor())
                    {
                        // A mask of 0 means nothing to mark, so no obstacle events are registered
                        // at all.
                        int obstacleMask = entity.ObstacleMask();

                        if (obstacleMask != 0)
                        {
                            // Only static objects mark their obstacle cells on creation. Allies
                            // and enemies still clear the cells (mask 0) on delete.
                            if (!entity.IsAlly() && !entity.IsEnemy())
                            {
                                entity.AddEvent(Event.OnCreate, new EventHandler(GameBase.ptr.MapManager.CurrentMap.OnSetMapElements), new MapElementEventArgs(MapLayer.Obstacle, entity.ObstacleMask()));
                            }
                            entity.AddEvent(Event.OnDelete, new EventHandler(GameBase.ptr.MapManager.CurrentMap.OnSetMapElements), new MapElementEventArgs(MapLayer.Obstacle, 0));
                        }
                    }

                    // Only the presence of the StartBob key is tested; its value is not read.
                    if (variants.ContainsKey("StartBob"))
                    {
                        entity.StartBob();
                    }

                    // Checks run player, then enemy, then ally, so a player that also tests as
                    // enemy or ally stays DarkBlue. Anything that is none of these is White.
                    if (entity.isPlayer())
                    {
                        entity.Color = Color.DarkBlue;
                    }
                    else if (entity.IsEnemy())
                    {
                        entity.Color = Color.Green;
                    }
                    else if (entity.IsAlly())
                    {
                        // Armed allies are tinted blue and unarmed ones yellow.
                        entity.Color = entity.VariantsDB.ContainsKey(VariantCommonNames.IsArmed) ? Color.Blue : Color.Yellow;
                    }
                    else
                    {
                        entity.Color = Color.White;
                    }

                    // Hidden and frozen until the caller activates the entity.
                    entity.State.canDraw(false);
                    entity.State.canUpdate(false);

                    return entity;
                }
            }

            // Reached when the key is unknown or its variants are null.
            return null;
        }

        /// <summary>
        /// A thin wrapper over the constructor; CreateEntity and CreateEntityFallDownDead build
        /// their animations through it.
        /// </summary>
        public static AnimatedTexture2DComponent NewAnimatedTexture2DComponent(Entity entity, string componentName, string animSet, SpriteSheet spriteSheet, string animName)
        {
            return new AnimatedTexture2DComponent(entity, componentName, animSet, spriteSheet, animName);
        }

        /// <summary>
        /// A thin wrapper used by every sprite-sheet builder in this class.
        /// </summary>
        public static Texture2DSpriteSheetComponent NewTexture2DSpriteSheetComponent(Entity entity, SpriteSheet spriteSheet, string textureName)
        {
            return new Texture2DSpriteSheetComponent(entity, spriteSheet, textureName);
        }

        /// <summary>
        /// Shared by the impact and blood-splatter effects. The key names the entity, textureName
        /// picks the sprite-sheet image, and the caller's rotation is kept.
        /// </summary>
        public static Entity CreateShortLivedEntity(string key, string textureName, Vector2 position, float rotation, int size, int fadeTime)
        {
            SpriteSheet spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            Entity entity = EntityFactory.CreateSprite(key, position);
            entity.Rotation = rotation;
            entity.Flags.Set(EntityFlag.IsMapInhabitant, true);

            Texture2DSpriteSheetComponent image = EntityFactory.NewTexture2DSpriteSheetComponent(entity, spriteSheet, textureName);
            entity.Add(image);

            // The size parameter is not used here. Only fadeTime, in the same units FadeAndDie
            // takes, controls lifetime.
            entity.FadeAndDie(fadeTime);

            return entity;
        }

        public static Entity CreateWeaponImpact(Vector2 position, float rotation, int size)
        {
            string prefix = "effect_weapon_impact";
            // The same string serves as the key and the texture name, with a fade time of 500.
            return CreateShortLivedEntity(prefix, prefix, position, rotation, size, 500);
        }

        public static Entity CreateWeaponFireEffect(Entity owner)
        {
            SpriteSheet spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            // The same string serves as the key and the texture name once the random digit is
            // appended.
            string prefix = "effect_gunfire_";
            // Picks one of three variants, effect_gunfire_0 to effect_gunfire_2, used as both the
            // entity key and the texture name.
            prefix += GameBase.ptr.Rand.GetInt(3).ToString();
            // The flash starts at the owner's current position and rotation.
            Entity entity = EntityFactory.CreateSprite(prefix, owner.Position);
            entity.Rotation = owner.Rotation;
            entity.Flags.Set(EntityFlag.IsMapInhabitant, true);

            entity.Add(EntityFactory.NewTexture2DSpriteSheetComponent(entity, spriteSheet, prefix));

            // The offset moves the flash 38 units along X relative to the owner, and the component
            // keeps it following the owner.
            Vector2 offset = new Vector2(38, 0);
            entity.Add(new CopyEntityPositionAndRotationComponent(entity, owner, offset));
            // At 200 this is the shortest fade among the effects here, against 500 for impacts and
            // 1000 for splatters.
            entity.FadeAndDie(200);

            return entity;
        }

        public static Entity CreateBloodSplatter(Vector2 position, float rotation, int size)
        {
            string prefix = "blood_splatter";
            // For example size 2 gives "blood_splatter_2_0" or "blood_splatter_2_1", so a sprite
            // must exist for each size with both suffixes.
            string key = prefix + "_" + size.ToString() + "_" + GameBase.ptr.Rand.GetInt(2).ToString();

            // The entity key is always "blood_splatter"; only the texture name carries the size
            // and the variant digit.
            return CreateShortLivedEntity("blood_splatter", key, position, rotation, size, 1000);
        }

        public static Entity CreateBloodDrop(Vector2 position, int size)
        {
            // The same string is the entity key and the sprite-sheet image name.
            string key = "blood_drop";
            SpriteSheet spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            Entity entity = EntityFactory.CreateSprite(key, position);
            entity.Flags.Set(EntityFlag.IsMapInhabitant, true);
            Texture2DSpriteSheetComponent image = EntityFactory.NewTexture2DSpriteSheetComponent(entity, spriteSheet, key);
            entity.Add(image);

            // The direction is not normalized, so its length ranges from 0 up to about 1.41 and
            // scales the distance travelled.
            Vector2 direction = GameBase.ptr.Rand.NextVector2(Temp.Vector2(-1, -1), Temp.Vector2(1, 1));
            // The distance is 50 to 149 and the fade time 500 to 799, since the upper bounds are
            // exclusive.
            int distance = GameBase.ptr.Rand.GetInt(50, 150);
            entity.Move(distance, direction);
            int fadeTime = GameBase.ptr.Rand.GetInt(500, 800);
            entity.FadeAndDie(fadeTime);

            return entity;
        }

        public static Entity CreateEntityThrownBack(Entity entityDead, Vector2 direction)
        {
            // A corpse is built from entityDead, and the corpse is what gets pushed, while
            // entityDead itself is not moved.
            Entity entity = CreateEntityFallDownDead(entityDead);

            // Normalizing makes the push length a fixed 50 whatever the direction's length, so
            // callers must pass a nonzero direction.
            float distance = 50;
            entity.Move(distance, Vector2.Normalize(direction));

            return entity;
        }

        /// <summary>
        /// The corpse is a new entity using the dead entity's Anim set played at "fall". The caller
        /// still owns and removes the original.
        /// </summary>
        public static Entity CreateEntityFallDownDead(Entity entity)
        {
            string key = "corpse";
            // The corpse copies the position only; the dead entity's rotation is not carried over.
            Entity entityCorpse = EntityFactory.CreateSprite(key, entity.Position);
            entityCorpse.Flags.Set(EntityFlag.IsMapInhabitant, true);

            SpriteSheet spriteSheet = (GameBase.ptr.Database.Get(SpriteSheetDB.key) as SpriteSheetDB).Get("default");
            // The dead entity's variants must have an Anim entry, because the corpse plays that
            // set from its "fall" animation.
            string animationSet = entity.VariantsDB.GetString(ComponentCommonNames.Anim);
            AnimatedTexture2DComponent texture2DComponent = EntityFactory.NewAnimatedTexture2DComponent(entityCorpse, ComponentCommonNames.Anim, animationSet, spriteSheet, "fall");
            entityCorpse.Add(texture2DComponent);
            // Corpses fade with the same time as blood splatters, 1000.
            entityCorpse.FadeAndDie(1000);

            return entityCorpse;
        }

        // UI
        public static Entity CreateUIButton(string name, SpriteSheet spriteSheet, string textureName, Vector2 position, string text, Color color, FontType font, Vector2 offset)
        {
            // Draws the sprite with a left-justified label shifted by offset. This overload adds
            // no input handling.
            Entity entity = EntityFactory.CreateSprite(name, spriteSheet, textureName, position, 0f);

            entity.Add(new DrawStringComponent(entity, font, text, color, StringJustified.Left, offset));

            return entity;
        }

        public static Entity CreateUIButton(string name, SpriteSheet spriteSheet, string textureName, Vector2 position, string text, Buttons button, Keys key, EventHandler eventHandler, bool IsMapInhabitant, Color color, FontType font)
        {
            // Passes a zero offset to the full overload below.
            return CreateUIButton(name, spriteSheet, textureName, position, text, button, key, eventHandler, IsMapInhabitant, color, font, Vector2.Zero);
        }

        public static Entity CreateUIButton(string name, SpriteSheet spriteSheet, string textureName, Vector2 position, string text, Buttons button, Keys key, EventHandler eventHandler, bool IsMapInhabitant, Color color, FontType font, Vector2 offset)
        {
            // The UI builder above draws the sprite and label, and this overload adds the flag,
            // the input components and the handler.
            Entity entity = CreateUIButton(name, spriteSheet, textureName, position, text, color, font, offset);

            // Unlike the effects, which always set the flag to true, the caller decides here
            // whether the button is a map inhabitant.
            entity.Flags.Set(EntityFlag.IsMapInhabitant, IsMapInhabitant);
            // The button and key components are both given Event.OnSelected, the same event
            // eventHandler is registered for, so either input leads to the one handler.
            entity.Add(new EventOnButtonPressComponent(entity, button, Event.OnSelected));
            entity.Add(new EventOnKeyPressComponent(entity, key, Event.OnSelected));
            entity.AddEvent(Event.OnSelected, eventHandler);

            return entity;
        }

        public static Entity CreateUIButton(string name, Texture2D texture, Vector2 position, Vector2 origin, string text, Buttons button, Keys key, EventHandler eventHandler, bool IsMapInhabitant, Color color, FontType font)
        {
            // This texture-based variant places the entity by position and origin instead of using
            // a sprite sheet.
            Entity entity = EntityFactory.CreateSprite(name, texture, position, origin);

            entity.Flags.Set(EntityFlag.IsMapInhabitant, IsMapInhabitant);
            entity.Add(new EventOnButtonPressComponent(entity, button, Event.OnSelected));
            entity.Add(new EventOnKeyPressComponent(entity, key, Event.OnSelected));
            entity.AddEvent(Event.OnSelected, eventHandler);
            // The label is drawn 3 units above the origin.
            entity.Add(new DrawStringComponent(entity, font, text, color, StringJustified.Left, Temp.Vector2(0, -3)));

            return entity;
        }

    }
}
