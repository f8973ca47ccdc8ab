/*
 * Player projectile taken from a shared TokenMgr pool. Add places it, and Init stores its power,
 * lifetime, range, spawn point and scale. FixedUpdate fades it out once it is farther from its
 * spawn point than its range. Hits on enemy or boss layers are passed to the target's
 * OnTriggerEnter2DMine with this shot's GameObject.
 */
using UnityEngine;

public class Shot : Token {
    /// <summary>
    /// Pool that Add draws from. It must be assigned before the first Add, and a null result means
    /// no shot was created.
    /// </summary>
    public static TokenMgr<Shot> parent = null;

    float _power;
    int _lifeTime;
    float _range;
    float _towerX;
    float _towerY;
    float _shotScale;

    public static Shot Add(float px, float py, float direction, float speed, float power, int lifeTime, float range, float scale) {
        Shot shot = parent.Add(px, py, direction, speed);
        if (shot == null) {
            return null;
        }
        shot.Init(power, lifeTime, range, px, py, scale);
        return shot;
    }

    public float Power {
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
    public float ShotScale {
        get {
            return this._shotScale;
        }
    }

    public void Init(float power, int lifeTime, float range, float towerX, float towerY, float scale) {
        this._power = power;
        this._lifeTime = lifeTime;
        this._range = range;
        this._towerX = towerX;
        this._towerY = towerY;
        this._shotScale = scale;
        this.SetScale(scale, scale);
    }


    void FixedUpdate() {
        float ax = this.X - this._towerX;
        float ay = this.Y - this._towerY;
        float l = Mathf.Sqrt(ax * ax + ay * ay);
        // Leaving the range sets lifeTime to 0. A positive lifeTime is never counted down in this
        // method, so the fade starts only from range or from a lifeTime given as 0 or below.
        if (l > this._range && this._lifeTime > 0) {
            this._lifeTime = 0;
        }
        if (this._lifeTime <= 0) {
            this._lifeTime--;
        }
        if (this._lifeTime < 0) {
            // Over ten steps the scale shrinks to 1 + lifeTime * 0.1 of ShotScale, for example 0.5
            // at -5 and 0.1 at -9, and the speed is multiplied by 0.6 each step. At -10,
            // base.Vanish removes the shot without the particle burst.
            this.SetScale(this._shotScale * (1 + this._lifeTime * 0.1f), this._shotScale * (1 + this._lifeTime * 0.1f));
            this.MulVelocity(0.6f);
            if (this._lifeTime == -10) {
                base.Vanish();
            }
        }
    }


    void OnTriggerEnter2D(Collider2D other) {
        if (GameMgr._state != GameMgr.eState.Main) {
            return;
        }
        string layerName = LayerMask.LayerToName(other.gameObject.layer);
        if (layerName == "E") {
            other.gameObject.GetComponent<EnemyMonsterBase>().OnTriggerEnter2DMine(base.gameObject);
        } else if (layerName == "Boss") {
            other.gameObject.GetComponent<BossMonster>().OnTriggerEnter2DMine(base.gameObject);
        }
    }

    public override void Vanish() {
        // Four particles fly back against the shot's heading, within 60 degrees either side. They
        // live 20 to 39 steps, because the int Random.Range excludes its max.
        for (int i = 0; i < 4; i++) {
            int life = Random.Range(20, 40);
            float direction = this.Direction - 180 + Random.Range(-60, 60);
            float speed = Random.Range(1.0f, 1.5f);
            // Scaled by 320 / (320 + (ScreenWidth - 320) / 2), so a width of 320 keeps the speed
            // and a width of 960 halves it.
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
