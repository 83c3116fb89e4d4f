/*
 * Defines the four skills and builds their default records: the enum's ordinal is cast to each Id
 * (0 to 3). Every skill starts at Level 0. JUMP, MAGNET and BONUS have six prices, while LIVES has
 * four, all starting at 0.
 */
using System.Collections.Generic;

using UnityEngine;

using sk.mimevia.rywo.player;

public static class SkillDataHandler
{
    public enum SKILLS{JUMP, MAGNET, BONUS, LIVES};

    public static List<SkillData> Skills { get; set; }

    static SkillDataHandler() {
        Skills = new List<SkillData> {
        new SkillData {
            // The int cast ties Id to the enum's declaration order, so reordering SKILLS would
            // renumber every skill.
            Id = (int)SKILLS.JUMP,
            Level = 0,
            Prices = new int[] {0, 1000, 3000, 5000, 8000, 10000}
        },
        new SkillData {
            Id = (int)SKILLS.MAGNET,
            Level = 0,
            Prices = new int[] {0, 1000, 3000, 5000, 8000, 10000}
        },
        new SkillData {
            Id = (int)SKILLS.BONUS,
            Level = 0,
            Prices = new int[] {0, 1000, 3000, 5000, 8000, 10000}
        },
         new SkillData {
            Id = (int)SKILLS.LIVES,
            Level = 0,
            Prices = new int[] {0, 2000, 5000, 10000}
        }
        };
    }
}
