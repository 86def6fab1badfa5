/*
 * Plays short interface and chat sound effects from .wav files in the sounds folder through one
 * shared SoundPlayer. Every method points that player at its own file name and calls Play. A
 * failure inside Play is passed to ErrorUtility.LogError instead of reaching the caller.
 */
using System;
using System.Media;
using System.IO;

namespace BrameRo.Utilities {
    public static class SoundUtility {
        /// <summary>
        /// One player serves the whole class. Each call overwrites SoundLocation, so the last
        /// method called decides which file the player holds.
        /// </summary>
        private static SoundPlayer player = new SoundPlayer();

        public static void ButtonChecked() {
            // Building the path and setting SoundLocation happen outside the try, so an exception
            // from either reaches the caller; only errors raised by Play are logged.
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ButtonChecked.wav");
            try {
                // Play hands playback to a new thread, so the caller does not wait for the sound
                // to finish.
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ButtonUnchecked() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ButtonUnchecked.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ButtonClicked() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ButtonClicked.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void Expand() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "Expand.wav");

            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void Collapse() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "Collapse.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ButtonRollover() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ButtonRollover.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        /// <summary>
        /// Plays Finished.wav; the file name differs from the method name.
        /// </summary>
        public static void SomethingFinished() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "Finished.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ButtonDropDown() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ButtonDropDown.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        /// <summary>
        /// Uses Button2Clicked.wav, a separate file from the one ButtonClicked plays.
        /// </summary>
        public static void Button2Clicked() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "Button2Clicked.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        /// <summary>
        /// The rollover methods differ only in their file: ButtonRollover.wav, PanelRollover.wav
        /// and ElementRollover.wav.
        /// </summary>
        public static void PanelRollover() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "PanelRollover.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ElementRollover() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ElementRollover.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        /// <summary>
        /// Plays Popup.wav through the same shared player, replacing whatever file the previous
        /// call set.
        /// </summary>
        public static void Popup() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "Popup.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        /// <summary>
        /// The chat methods follow the same pattern, each with its own ChatIncoming, ChatOutgoing,
        /// ChatJoining or ChatLeaving file.
        /// </summary>
        public static void ChatIncoming() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ChatIncoming.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ChatOutgoing() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ChatOutgoing.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ChatJoining() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ChatJoining.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }

        public static void ChatLeaving() {
            player.SoundLocation = Path.Combine(IOUtility.GetSoundsFolderRoot(), "ChatLeaving.wav");
            try {
                player.Play();
            }
            catch (Exception e) {
                ErrorUtility.LogError(e);
            }
        }
    }
}
