/*
 * Bullet stats: travel distance, damage, speed and number of hits.
 */
using System;

[System.Serializable]
public class ModelBullet
{
    public float distance;

    public int damage;

    public int speed;

    public int countHit;

    public ModelBullet()
    {
        // The default bullet has distance 20, damage 50, speed 25 and 1 hit.
        this.distance = 20;
        this.damage = 50;
        this.speed = 25;
        this.countHit = 1;
    }

    public ModelBullet(float distance,int damage,int speed, int countHit)
    {
        this.distance = distance;
        this.damage = damage;
        this.speed = speed;
        this.countHit = countHit;
    }
}
