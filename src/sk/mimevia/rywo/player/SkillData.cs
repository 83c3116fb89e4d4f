/*
 * Serializable record for one skill: its Id, current Level and Prices array, filled by
 * SkillDataHandler.
 */
using System;

using UnityEngine;

namespace sk.mimevia.rywo.player
{
    [System.Serializable]
    public  class SkillData {

        public SkillData(){
        }

        public int Id { get; set; }

        public int Level { get; set; }

        public int[] Prices { get; set; }

    }
}
