/*
 * Builds, once, the fixed list of 24 levels, each created through the LevelData constructor, which
 * stores Price as PriceToUnlock and PassedLevelId as PassedLevelToAvailable. Only level 0 starts
 * unlocked and every level costs 0. Levels 1 and 2 both name level 0 in PassedLevelId, and from
 * level 3 on each names the level just before it, so they form a chain. bgId ranges over 1 to 5.
 */
using System.Collections.Generic;

using UnityEngine;

using sk.mimevia.rywo.player;

public static class LevelDataHandler
{
    /// <summary>
    /// Public and settable, so any caller can replace or alter the shared level list.
    /// </summary>
    public static List<LevelData> Levels { get; set; }

    /// <summary>
    /// Runs once, before Levels is first read.
    /// </summary>
    static LevelDataHandler() {
        // Ids run 0 to 23 in list order, so here an Id doubles as its list index.
        Levels = new List<LevelData> {
            new LevelData(Id: 0, isLocked:false, Price:0, PassedLevelId: 0, bgId: 2),
            new LevelData(Id: 1, isLocked:true, Price:0, PassedLevelId: 0, bgId: 5),
            new LevelData(Id: 2, isLocked:true, Price:0, PassedLevelId: 0, bgId: 2),
            new LevelData(Id: 3, isLocked:true, Price:0, PassedLevelId: 2, bgId: 2),
            new LevelData(Id: 4, isLocked:true, Price:0, PassedLevelId: 3, bgId: 5),
            new LevelData(Id: 5, isLocked:true, Price:0, PassedLevelId: 4, bgId: 2),
            new LevelData(Id: 6, isLocked:true, Price:0, PassedLevelId: 5, bgId: 5),
            new LevelData(Id: 7, isLocked:true, Price:0, PassedLevelId: 6, bgId: 3),
            new LevelData(Id: 8, isLocked:true, Price:0, PassedLevelId: 7, bgId: 5),
            new LevelData(Id: 9, isLocked:true, Price:0, PassedLevelId: 8, bgId: 4),
            new LevelData(Id: 10, isLocked:true, Price:0, PassedLevelId: 9, bgId: 1),
            new LevelData(Id: 11, isLocked:true, Price:0, PassedLevelId: 10, bgId: 1),
            new LevelData(Id: 12, isLocked:true, Price:0, PassedLevelId: 11, bgId: 2),
            new LevelData(Id: 13, isLocked:true, Price:0, PassedLevelId: 12, bgId: 2),
            new LevelData(Id: 14, isLocked:true, Price:0, PassedLevelId: 13, bgId: 5),
            new LevelData(Id: 15, isLocked:true, Price:0, PassedLevelId: 14, bgId: 3),
            new LevelData(Id: 16, isLocked:true, Price:0, PassedLevelId: 15, bgId: 1),
            new LevelData(Id: 17, isLocked:true, Price:0, PassedLevelId: 16, bgId: 3),
            new LevelData(Id: 18, isLocked:true, Price:0, PassedLevelId: 17, bgId: 2),
            new LevelData(Id: 19, isLocked:true, Price:0, PassedLevelId: 18, bgId: 2),
            new LevelData(Id: 20, isLocked:true, Price:0, PassedLevelId: 19, bgId: 1),
            new LevelData(Id: 21, isLocked:true, Price:0, PassedLevelId: 20, bgId: 2),
            new LevelData(Id: 22, isLocked:true, Price:0, PassedLevelId: 21, bgId: 1),
            new LevelData(Id: 23, isLocked:true, Price:0, PassedLevelId: 22, bgId: 1) };
    }
}
