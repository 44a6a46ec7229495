/*
 * Boss animation and behaviour states, most in left/right facing pairs; DEAD, DEAD_THUNDER and
 * DEAD_FIRE have no facing.
 */
using UnityEngine;

namespace GameSupport {
    public enum BOSS_STATE
    {
        IDLE_LEFT, IDLE_RIGHT, WALK_LEFT, WALK_RIGHT, HIT_LEFT, HIT_RIGHT, HIT_LEFT_THUNDER, HIT_RIGHT_THUNDER, 
        APPEAR_LEFT, APPEAR_RIGHT, ATTACK_LEFT, ATTACK_RIGHT, SKILL_LEFT, SKILL_RIGHT, SKILL_ON_LEFT, SKILL_ON_RIGHT, 
        SKILL_OFF_LEFT, SKILL_OFF_RIGHT, DEAD, DEAD_THUNDER, DEAD_FIRE, QUIT_LEFT, QUIT_RIGHT, QUIT1_LEFT, QUIT1_RIGHT
    }
}
