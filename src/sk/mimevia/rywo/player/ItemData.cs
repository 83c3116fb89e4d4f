/*
 * Serializable shop item data: price, free flag, texts, image ID and five float modifiers.
 */
namespace sk.mimevia.rywo.player {
    using System;
    [Serializable]
    public class ItemData {

        public int Id { get; set; }
        public int Price { get; set; }
        public bool IsFree { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Public fields that each default to zero.
        /// </summary>
        public float PlusJump = 0;
        public float PlusSpeed = 0;
        public float MaxSpeed = 0;
        public float PlusCoins = 0;
        public float Size = 0;

        public int ImageId { get; set; }

    }
}
