/*
 * Projectile kinds, numbered implicitly from GUN = 0 to SPIDER = 7.
 */
using GameSupport;

namespace GameSupport
{
    public enum BULLET_TYPE
    {
        GUN, AWM_GUN, BAZOOKA_GUN, STONE, SPEAR, BOW, FIRE, SPIDER
    };
}
