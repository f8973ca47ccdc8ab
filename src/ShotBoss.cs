/*
 * Boss projectile with the same pool and range fade as the player shots, but with integer power
 * and a fixed 0.5 scale. Reaching the end of the fade counts as a strike on the player's base: it
 * plays the Castle explosion and calls Global.Damage. Leaving x -2..2 or y -3..3 removes it
 * without that damage.
 */
using UnityEngine;

public class ShotBoss : Token {
    public static TokenMgr<ShotBoss> parent = null;

    int _power;
    int _lifeTime;
    float _range;
    float _towerX;
    float _towerY;

    public static ShotBoss Add(float px, float py, float direction, float speed, int power, int lifeTime, float range) {
        ShotBoss shot = parent.Add(px, py, direction, speed);
        if (shot == null) {
            return null;
        }
        shot.Init(power, lifeTime, range, px, py);
        return shot;
    }

    public int Power {
        get {
            return this._power;
        }
    }

    public int LifeTime {
        get {
            return this._lifeTime;
        }
    }

    public float Range {
        get {
            return this._range;
        }
    }

    public float TowerX {
        get {
            return this._towerX;
        }
    }

    public float TowerY {
        get {
            return this._towerY;
        }
    }

    public void Init(int power, int lifeTime, float range, float towerX, float towerY) {
        this._power = power;
        this._lifeTime = lifeTime;
        this._range = range;
        this._towerX = towerX;
        this._towerY = towerY;
        this.SetScale(0.5f, 0.5f);
    }


    void FixedUpdate() {
        float ax = this.X - this._towerX;
        float ay = this.Y - this._towerY;

        float l;
        Vector2 pos = this.transform.position;
        bool vanish = false;
        // Bounds use the world position, while range uses X and Y against the spawn point. The
        // range checks below still run in the same step after a vanish here.
        if (pos.x < -2 || pos.y < -3) {
            vanish = true;
        }
        if (pos.x > 2 || pos.y > 3) {
            vanish = true;
        }
        if (vanish) {
            base.Vanish();
        }
        l = Mathf.Sqrt(ax * ax + ay * ay);
        if (l > this._range && this._lifeTime > 0) {
            this._lifeTime = 0;
        }
        if (this._lifeTime <= 0) {
            this._lifeTime--;
        }
        if (this._lifeTime < 0) {
            // At 0.5 * (1 + lifeTime * 0.1), the scale runs from 0.45 at -1 down to 0.05 at -9.
            this.SetScale(0.5f * (1 + this._lifeTime * 0.1f), 0.5f * (1 + this._lifeTime * 0.1f));
            this.MulVelocity(0.6f);
            if (this._lifeTime == -10) {
                base.Vanish();
                // Needs an active object named Castle that has a Castle component; it is looked up
                // by name on each call.
                GameObject.Find("Castle").GetComponent<Castle>().explodeSound();
                GameObject.Find("Castle").GetComponent<Castle>().explode();
                Global.Damage();//プレイヤーの拠点
            }
        }
    }

    public override void Vanish() {
        for (int i = 0; i < 4; i++) {
            int life = Random.Range(20, 40);
            float direction = this.Direction - 180 + Random.Range(-60, 60);
            float speed = Random.Range(1.0f, 1.5f);
            // Same burst as the player shots: four orange particles, slowed on screens wider than
            // 320.
            speed *= 320 / (320 + (Global.ScreenWidth - 320) / 2.0f);
            Particle p = Particle.Add(Particle.eType.Ball, life, this.X, this.Y, direction, speed);
            if (p) {
                p.Scale = 0.6f;
                p.SetColor(1f, 0.5f, 0);
            }
        }
        base.Vanish();
    }
}
