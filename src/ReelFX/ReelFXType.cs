using System;
using UnityEngine;

namespace ReelFX {
    /// <summary>
    /// Base class for a reel effect. Play and Stop only switch the GameObject on and off;
    /// subclasses add their own behaviour.
    /// </summary>
    public abstract class ReelFXType : MonoBehaviour {
        public enum InstanceOptions {
            // Separate instance for each reel
            [EnumLabel("Instance per reel")]
            PerReelMulti,

            // One instance - keep re-using, show/hide as reel begins/ends spin
            [EnumLabel("One instance - show one at a time")]
            PerReelSolo,

            // One instance for all reels - (Anticipation, reel shake, win fanfare)
            [EnumLabel("One instance - one for all")]
            GlobalSingle
        }

        public enum PanelLayers {
            ReelsForegroundOnTop,
            ReelsForegroundMiddle,
            ReelsBackground,
            MainGameUI,
        }

        [EnumLabel("Instance Options")] public InstanceOptions instanceOptions;

        [NonSerialized] // Keeps track of instance that paradigm applies to; should never be changed in inspector
        public int reelNumber;

        public PanelLayers panel = PanelLayers.ReelsForegroundMiddle;

        [Header("GlobalSingle - Add Components?")]
        public bool positionToReelDifference = true;

        public bool scaleToReelDifference = true;

        [HideInInspector]
        public bool reelsCamera = true;

        // Script event fires; enables/disables gameObject
        public virtual void Play() {
            // Enable animations, particle systems, etc
            NGUITools.SetActive(gameObject, true);
        }

        // Script fires; disables gameObject.
        public virtual void Stop() {
            NGUITools.SetActive(gameObject, false);
        }

        // Called by parent ReelFX Panel when ReelFX is added
        // Moves the top level object to the reel's parent, with correct scales,
        // so that ReelFX children do not have to worry about local transforms
        public void SetReel(int number) {
            reelNumber = number;

            // Match X,Y screen point of them symbol the ReelFX is attatched to
            // Z Position is handled by panels for now (assumes bottom depth)
            // Elements do not "move" in Z - no support for that yet.
            if (panel == PanelLayers.MainGameUI && instanceOptions != InstanceOptions.GlobalSingle ||
                instanceOptions == InstanceOptions.PerReelSolo || instanceOptions == InstanceOptions.PerReelMulti) {
                Vector3 spawnLocation = new Vector3();

                // With the reels camera, the effect goes to the reel's centre anchor; otherwise it
                // uses a symbol position in game camera space, at row 1 or row 2 depending on the
                // machine type.
                if (reelsCamera) {
                    spawnLocation = ReelsManager.Instance.GetReelAnchorPoint(reelNumber, UIAnchor.Side.Center);
                }
                else if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type ==
                         SlotMachine.MachineType.TheFruit ||
                         MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type ==
                         SlotMachine.MachineType.CasinoDeluxe ||
                         MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type ==
                         SlotMachine.MachineType.Casino ||
                         MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type ==
                         SlotMachine.MachineType.Catapult ||
                         (
                             MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type ==
                             SlotMachine.MachineType.BlazingFactory &&
                             MonoSingletonSelfGenerating<SlotsEngine>.Instance.factory.mode ==
                             SlotsFactory.Mode.SLOTS)) {
                    // BlazingFactory is a tower game as well

                    spawnLocation = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME,
                        reelNumber, 1);
                }
                else if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type !=
                         SlotMachine.MachineType.Pits) {
                    spawnLocation = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME,
                        reelNumber, 2);
                }

                // Pits bunny is at the camera location, so leave it there.
                if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type != SlotMachine.MachineType.Pits) {
                    // Only X and Y are changed; Z is kept so the panel's depth ordering stays the
                    // same.
                    transform.position = new Vector3(spawnLocation.x, spawnLocation.y, transform.position.z);
                }

            }
        }

        public int GetReelNumber() {
            return reelNumber;
        }
    }
}
