/*
 * Builds one GameData asset and fills its skin, dance and weapon lists. Create makes each item
 * asset first through the private helpers, then hands them to Build.Asset<GameData>, whose fill
 * adds them in the order written, so the order here is the order in the lists. Weapon also makes a
 * model and a sound prefab for each weapon under Build.Prefabs. Bullet and Rocket make the
 * projectiles that the per-type weapon fills assign.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The GameData asset with its skins, dances and weapons, and the prefabs the weapons name (model,
// sound, bullet). Each scene that uses it loads it with its own prefab templates.
public static class GameDataBuilder
{
    public static GameData Create()
    {
        // Both materials are made once and shared: every skin gets "Skin" first, and only FBI
        // White keeps the shared "Suit", while black and blue get suits of their own.
        Material skin = Build.Material("Skin", Color.white);
        Material suit = Build.Material("Suit", Color.white);
        SkinData white = Skin("FBI White", 0, null, new Color(1f, 0.85f, 0.75f), skin, suit);
        SkinData black = Skin("FBI Black", 200, Build.Sprite("FBI Black Unlock"), new Color(0.45f, 0.3f, 0.2f), skin, Build.Material("Suit Black", Color.black));
        SkinData blue = Skin("FBI Blue", 100, null, new Color(0.8f, 0.65f, 0.5f), skin, Build.Material("Suit Blue", Color.blue));

        DanceData applause = Dance("Applause", 0, null);
        DanceData hipHop = Dance("Hip Hop Dancing", 300, Build.Sprite("Hip Hop Dancing Unlock"));
        DanceData salsa = Dance("Salsa Dancing", 100, null);

        // scopeIndex runs 0 to 4 over these weapons and picks the entry of listScopeActions built
        // in StageUIBuilder.Scopes: the SVD's 0 is ScopeActionOutBack, and the minigun's 4 is
        // ScopeAction13.
        List<WeaponData> weapons = new List<WeaponData>
        {
            Weapon<SniperData>("SVD", 0, 1, 60, 5, 40, 0, new[] { new Vector2(15f, 0.6f), new Vector2(8f, 0.4f) }, w =>
            {
                w.isBoltAction = true;
                w.boltDelay = new Vector3(0.3f, 0.4f, 0.4f);
                w.bulletProjectile = Bullet("SVD Bullet");
            }),
            Weapon<RifleData>("Rifle", 500, 2, 35, 20, 300, 1, new[] { new Vector2(25f, 0.4f) }, w =>
            {
                w.shotInDelay = 0.3f;
                w.bulletProjectile = Bullet("Rifle Bullet");
            }),
            Weapon<PistolData>("Pistol", 300, 1, 30, 8, 120, 2, new[] { new Vector2(35f, 0.8f) }, w => w.unlock = Build.Sprite("Pistol Unlock")),
            Weapon<RocketLauncherData>("Rocket Launcher", 1000, 3, 150, 2, 30, 3, new[] { new Vector2(30f, 1.5f) }, w =>
            {
                w.damageRadius = 4f;
                w.reloadDelay = 4f;
                w.bulletProjectile = Rocket();
            }),
            Weapon<MinigunData>("Minigun", 2000, 3, 20, -1, 600, 4, new[] { new Vector2(40f, 0.2f) }, w =>
            {
                w.bulletProjectile = Build.Prefab<Hovl_Laser>("Minigun Laser").gameObject;
                w.positionFPS = new Vector3(0.35f, -0.4f, 0.9f);
            }),
        };

        return Build.Asset<GameData>("GameData", data =>
        {
            data.SkinDatas.AddRange(new[] { white, black, blue });
            data.DanceDatas.AddRange(new[] { applause, hipHop, salsa });
            data.WeaponDatas.AddRange(weapons);
        });
    }

    static SkinData Skin(string name, int price, Sprite unlock, Color color, params Material[] materials)
    {
        return Build.Asset<SkinData>(name, s =>
        {
            s.itemName = name;
            s.price = price;
            s.unlock = unlock;
            // skinColor, skinMesh and materials are set through Build.Set by name as strings, so a
            // rename of those SkinData members isn't caught by the compiler.
            Build.Set(s, "skinColor", color);
            // The mesh holds no vertices, only a name and bounds: a centre at y 0.9 with height
            // 1.8 spans y 0 to 1.8, with width 0.6 and depth 0.4.
            Build.Set(s, "skinMesh", new Mesh { name = name, bounds = new Bounds(new Vector3(0f, 0.9f, 0f), new Vector3(0.6f, 1.8f, 0.4f)) });
            Build.Set(s, "materials", materials);
        });
    }

    static DanceData Dance(string name, int price, Sprite unlock)
    {
        return Build.Asset<DanceData>(name, d =>
        {
            d.itemName = name;
            d.price = price;
            d.unlock = unlock;
            // The item name doubles as the animation name, so renaming a dance here also changes
            // the animation it asks for.
            Build.Set(d, "danceAnimationName", name);
        });
    }

    // A weapon with its model (and for the minigun its first-person gun) and its sound prefab:
    // price, tier, damage, bullets a magazine, rounds a minute, scope index, zooms (fov, recoil).
    static T Weapon<T>(string name, int price, int tier, int damage, int magazine, int rate, int scope, Vector2[] zooms, Action<T> fill) where T : WeaponData
    {
        // A gray box 0.1 by 0.15 by 0.6 at the origin, parented under Build.Prefabs.
        GameObject model = Build.Model(name + " Model", Build.Prefabs, "Cube", Build.Material(name, Color.gray), default(Vector3), new Vector3(0.1f, 0.15f, 0.6f));
        // An exact type test, so a subclass of MinigunData would not get the barrel and muzzle.
        if (typeof(T) == typeof(MinigunData))
        {
            MinigunWeapon gun = model.AddComponent<MinigunWeapon>();
            gun.enabled = false;
            gun.barrelObject = Build.Model("Barrel", model.transform, "Cylinder", Build.Material("Barrel", Color.gray), new Vector3(0f, 0f, 0.5f));
            gun.muzzleObject = Build.Obj("Muzzle", model.transform, new Vector3(0f, 0f, 1f));
        }
        WeaponSound sound = Build.Prefab<WeaponSound>(name + " Sound");
        // The name function drops the first five characters of each field name, which it expects
        // to be "sound", so a field soundX of the Pistol gets "Pistol X".
        Build.Sounds(sound, field => name + " " + field.Substring("sound".Length));

        return Build.Asset<T>(name, w =>
        {
            w.itemName = name;
            w.price = price;
            w.tier = tier;
            w.prefab = model;
            w.sound = sound.gameObject;
            // A straight line from 0.5 at time 0 to 1.5 at time 1, which gives 1.0 at time 0.5.
            w.returnCurve = AnimationCurve.Linear(0f, 0.5f, 1f, 1.5f);
            w.damage = damage;
            w.bulletPerMagazine = magazine;
            w.rateOfFire = rate;
            w.scopeIndex = scope;
            w.zoomFovList = zooms;
            // fill runs after every shared field is set, so any value it sets replaces the one set
            // above.
            fill(w);
        });
    }

    // A tracer that plays once and is gone.
    static GameObject Bullet(string name)
    {
        GameObject bullet = Build.Effect(name, 0.5f);
        // ParticleSystem modules are struct views that write straight into the system, so setting
        // stopAction on this local changes the prefab; Destroy removes the whole GameObject once
        // the system stops.
        ParticleSystem.MainModule main = bullet.GetComponent<ParticleSystem>().main;
        main.stopAction = ParticleSystemStopAction.Destroy;
        bullet.AddComponent<BulletProjectile>();
        return bullet;
    }

    // The rocket flies as a particle that reports what it hits (LauncherProjectile is added on firing).
    static GameObject Rocket()
    {
        ParticleSystem ps = Build.Effect("Rocket", 2f).GetComponent<ParticleSystem>();
        ParticleSystem.MainModule main = ps.main;
        main.startSpeed = 80f;
        // Collision is off by default on a ParticleSystem, and turning it on lets the particles,
        // fired at a start speed of 80, hit colliders.
        ParticleSystem.CollisionModule collision = ps.collision;
        collision.enabled = true;
        return ps.gameObject;
    }
}
