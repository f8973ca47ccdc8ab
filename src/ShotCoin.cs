/*
 * Coin-style player projectile with its own pool. Its sprite is turned by direction - 135 at
 * spawn, and it bursts into yellow particles when it vanishes. Like the other player shots, it
 * fades out once it is farther from its spawn point than its range, and it passes hits on enemy or
 * boss layers to the target.
 */
using UnityEngine;

public class ShotCoin : Token {
    public static TokenMgr<ShotCoin> parent = null;

    float _power;
    int _lifeTime;
    float _range;
    float _towerX;
    float _towerY;
    float _shotScale;

    public static ShotCoin Add(float px, float py, float direction, float speed, float power, int lifeTime, float range, float scale) {
        ShotCoin shot = parent.Add(px, py, direction, speed);
        if (shot == null) {
            return null;
        }
        shot.Init(power, lifeTime, range, px, py, scale);
        // The sprite is turned 135 degrees back from the travel direction, so a shot fired at 90
        // gets Angle -45.
        shot.Angle = direction - 135;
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
        // Only a live shot is cut to 0, so once the fade is running the range test does not
        // restart it.
        if (l > this._range && this._lifeTime > 0) {
            this._lifeTime = 0;
        }
        if (this._lifeTime <= 0) {
            this._lifeTime--;
        }
        if (this._lifeTime < 0) {
            // At lifeTime -3 the scale is 0.7 of ShotScale. The shot ends at -10 through
            // base.Vanish, which skips the particle burst.
            this.SetScale(this._shotScale * (1 + this._lifeTime * 0.1f), this._shotScale * (1 + this._lifeTime * 0.1f));
            this.MulVelocity(0.6f);
            if (this._lifeTime == -10) {
                base.Vanish();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Hits are ignored outside GameMgr.eState.Main.
        if (GameMgr._state != GameMgr.eState.Main) {
            return;
        }
        string layerName = LayerMask.LayerToName(other.gameObject.layer);
        // Layer "E" goes to EnemyMonsterBase and "Boss" to BossMonster; any other layer is
        // ignored.
        if (layerName == "E") {
            other.gameObject.GetComponent<EnemyMonsterBase>().OnTriggerEnter2DMine(base.gameObject);
        } else if (layerName == "Boss") {
            other.gameObject.GetComponent<BossMonster>().OnTriggerEnter2DMine(base.gameObject);
        }
    }

    public override void Vanish() {
        for (int i = 0; i < 4; i++) {
            int life = Random.Range(20, 40);
            float direction = this.Direction - 180 + Random.Range(-60, 60);
            float speed = Random.Range(1.0f, 1.5f);
            // Speed falls as the screen widens: a ScreenWidth of 320 keeps the factor at 1, and
            // 640 gives 320 / 480, about 0.67.
            speed *= 320 / (320 + (Global.ScreenWidth - 320) / 2.0f);
            Particle p = Particle.Add(Particle.eType.Ball, life, this.X, this.Y, direction, speed);
            if (p) {
                p.Scale = 0.6f;
                // Yellow (0.75, 0.75, 0), not the orange the other shot types use.
                p.SetColor(0.75f, 0.75f, 0);
            }
        }
        base.Vanish();
    }


}
