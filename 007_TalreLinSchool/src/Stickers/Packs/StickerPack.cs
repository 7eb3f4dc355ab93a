namespace TalreLin.School.Stickers.Packs
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A reward pack read from the pack table: it opens once the player's count reaches
    /// unlockThreshold, holds the stickers picked for it (StickersPopulated, null until picked),
    /// and remembers whether it was glimpsed and recollected; changing a flag raises its event
    /// unless told not to.
    /// </summary>
    public class StickerPack
    {
        public string name;
        public int unlockThreshold;
        public List<Sticker> stickers = new List<Sticker>();
        public List<string> stickerTags = new List<string>();
        public List<Sticker> stickersForced = new List<Sticker>();

        public event Action<StickerPack> onGlimpsed;
        public event Action<StickerPack> onRecollected;

        private bool glimpsed;
        private bool recollected;

        public List<Sticker> StickersPopulated { get; set; }

        public bool IsPopulated()
        {
            return StickersPopulated != null;
        }

        public bool GetGlimpsed()
        {
            return glimpsed;
        }

        public bool GetRecollected()
        {
            return recollected;
        }

        public void SetGlimpsed(bool glimpsed, bool notify = true)
        {
            this.glimpsed = glimpsed;
            if (notify)
            {
                onGlimpsed?.Invoke(this);
            }
        }

        public void SetRecollected(bool recollected, bool notify = true)
        {
            this.recollected = recollected;
            if (notify)
            {
                onRecollected?.Invoke(this);
            }
        }
    }
}
