/*
 * Builds, once and in a fixed order, the catalog of ten selectable balls that gameplay reads to
 * tune the player's ball. RollBall.Awake finds the entry whose Id equals the currently selected
 * item and applies its PlusJump, PlusSpeed, Size and MaxSpeed. The ball's material is picked by
 * indexing RollBall.Materials with that same selected number, not with ImageId. The list is static
 * and shared by every caller.
 */
using System.Collections.Generic;

using UnityEngine;

using sk.mimevia.rywo.player;

public static class ItemDataHandler {

    /// <summary>
    /// The setter is public, so replacing or editing this list changes what every later
    /// RollBall.Awake finds, for the rest of the process.
    /// </summary>
    public static List<ItemData> Items { get; set; }

    /// <summary>
    /// A static constructor runs once, before the first access to Items, so the list exists before
    /// any ball reads it.
    /// </summary>
    static ItemDataHandler() {
        // Here each Id equals its list index (0 to 9), but lookups match on Id with List.Find,
        // which returns the first match, so a duplicate Id would hide the later entry. PlusJump
        // and PlusSpeed are multipliers on the ball's base jump force and rolling force, and Size
        // multiplies the ball's scale.
        Items = new List<ItemData> {
            new ItemData {
                    // This first entry's values (0.85 jump and speed, MaxSpeed 25, size 1,
                    // material 0) are the same ones RollBall falls back to when its lookup throws.
                    // As a worked case, BallStone (Id 3) rolls with 0.7 of the base force, is
                    // capped at 15 units per second on the ground, is scaled to 1.25 times, and
                    // jumps with 0.9 of JumpForce before the skill factor.
                    Id = 0,
                    Price = 0,
                    Name = "BallGreen",
                    Description = "BallGreenDesc",
                    IsFree = true,
                    PlusCoins = 1f,
                    PlusJump = 0.85f,
                    PlusSpeed = 0.85f,
                    MaxSpeed = 25f,
                    Size = 1f,
                    ImageId = 0
                },
            new ItemData {
                Id = 1,
                Price = 0,
                Name = "BallBlue",
                Description = "BallBlueDesc",
                IsFree = true,
                PlusCoins = 1f,
                PlusJump = 0.85f,
                PlusSpeed = 0.9f,
                MaxSpeed = 25f,
                Size = 1f,
                ImageId = 1
            },
            new ItemData {
                Id = 2,
                Price = 500,
                Name = "BallWood",
                Description = "BallWoodDesc",
                IsFree = false,
                PlusCoins = 1.1f,
                PlusJump = 0.9f,
                PlusSpeed = 0.9f,
                MaxSpeed = 25f,
                Size = 1f,
                ImageId = 2
            },
            new ItemData {
                Id = 3,
                Price = 700,
                Name = "BallStone",
                Description = "BallStoneDesc",
                IsFree = false,
                PlusCoins = 1.15f,
                PlusJump = 0.9f,
                PlusSpeed = 0.7f,
                MaxSpeed = 15f,
                Size = 1.25f,
                ImageId = 3
            },
            new ItemData {
                Id = 4,
                Price = 1000,
                Name = "BallTenis",
                Description = "BallTenisDesc",
                IsFree = false,
                PlusCoins = 1.2f,
                PlusJump = 1.1f,
                PlusSpeed = 1.2f,
                MaxSpeed = 28f,
                Size = 0.7f,
                ImageId = 4
            },
            new ItemData {
                Id = 5,
                Price = 1000,
                Name = "BallFootball",
                Description = "BallFootballDesc",
                IsFree = false,
                PlusCoins = 1.25f,
                PlusJump = 1f,
                PlusSpeed = 1f,
                MaxSpeed = 25f,
                Size = 1f,
                ImageId = 5
            },
            new ItemData {
                Id = 6,
                Price = 1000,
                Name = "BallBasketball",
                Description = "BallBasketballDesc",
                IsFree = false,
                PlusCoins = 1.2f,
                PlusJump = 1.1f,
                PlusSpeed = 1f,
                MaxSpeed = 25f,
                Size = 1f,
                ImageId = 6
            },
            new ItemData {
                Id = 7,
                Price = 1500,
                Name = "BallVolleyball",
                Description = "BallVolleyballDesc",
                IsFree = false,
                PlusCoins = 1.25f,
                PlusJump = 1f,
                PlusSpeed = 1.05f,
                MaxSpeed = 25f,
                Size = 1f,
                ImageId = 7
            },
            new ItemData {
                Id = 8,
                Price = 1700,
                Name = "BallGolf",
                Description = "BallGolfDesc",
                IsFree = false,
                PlusCoins = 1.3f,
                PlusJump = 1.1f,
                PlusSpeed = 1.1f,
                MaxSpeed = 27f,
                Size = 0.6f,
                ImageId = 8
            },
            new ItemData {
                Id = 9,
                Price = 1700,
                Name = "BallBowling",
                Description = "BallBowlingDesc",
                IsFree = false,
                PlusCoins = 1.35f,
                PlusJump = 1f,
                PlusSpeed = 0.9f,
                MaxSpeed = 18f,
                Size = 1f,
                ImageId = 9
            }
        };
    }
}
