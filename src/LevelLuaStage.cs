/*
 * A level type whose lifecycle events are forwarded to Lua functions named LuaStage.*, each passed
 * stageEntry. Instances come only from Create. current returns the loaded level when it is of this
 * type and null otherwise.
 */
using UnityEngine;

public class LevelLuaStage : LevelBase {
        public int stageEntry;

        private LevelLuaStage() {
                levelType = LevelTypes.Lua;
        }

        private LevelLuaStage(int stageEntry) {
                levelType = LevelTypes.Lua;
                this.stageEntry = stageEntry;
        }

        public static LevelLuaStage Create(int stageEntry) {
                return new LevelLuaStage(stageEntry);
        }

        public static LevelLuaStage current {
                get {
                        return LevelLoader.Instance.CurLevel as LevelLuaStage;
                }
        }
        
        protected override void OnContinue() {
                LuaSystem.Instance().CacheCall("LuaStage.OnContinue", stageEntry);
                base.OnContinue();
        }
        
        protected override void OnPaused() {
                LuaSystem.Instance().CacheCall("LuaStage.OnPaused", stageEntry);
                base.OnPaused();
        }

        /// <summary>
        /// After Lua and the base handle the end, the level is destroyed with a null parameter.
        /// </summary>
        protected override void OnEnd() {
                LuaSystem.Instance().CacheCall("LuaStage.OnEnd", stageEntry);
                base.OnEnd();
                LevelLoader.Instance.DestroyLevel(null);
        }
        
        /// <summary>
        /// The base OnStart runs before the Lua call here, the reverse of the order in the other
        /// hooks.
        /// </summary>
        protected override void OnStart() {
                base.OnStart();

                LuaSystem.Instance().CacheCall("LuaStage.OnStart", stageEntry);
        }
}
