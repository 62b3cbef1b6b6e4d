// The host's prefabs, built from placeholder art under an inactive root that survives scene loads:
// level pieces, obstacles, pickups, rides, players, the boss and the effects the run spawns.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class Prefabs
{
    /// <summary>
    /// Every prefab is a child of this root, so each is inactive in the hierarchy until copied.
    /// </summary>
    public static GameObject Root;
    public static GameObject StartPiece, Piece, EndPiece, Obstacle, Atmospheric, Coin, Gem, BonusRide, Key, Item;
    public static GameObject Star, Particle, AtomAlarm, Boss, DustStorm, RideEffect, RecordRow;
    public static GameObject[] Rides, Players, RidePreviews;

    /// <summary>
    /// The piece length sizes the ground collider and places the EndPoint, so each next piece
    /// starts exactly where the last one's ground ends.
    /// </summary>
    public const float PieceLength = 20f;

    public static void Create()
    {
        Root = Obj("Prefabs");
        // Inactive under the root, the prefabs run no Awake, Start or Update. A copy made by
        // Instantiate without a parent is active, because each prefab is itself still active.
        Root.SetActive(false);
        // The root has no parent, which DontDestroyOnLoad requires, so the prefabs outlive scene
        // loads.
        Object.DontDestroyOnLoad(Root);

        StartPiece = LevelPiece("StartPiece");
        Piece = LevelPiece("Piece");
        EndPiece = LevelPiece("EndPiece");

        // Obstacles are trigger boxes tagged Obstacle. The atmospheric kind below is half as tall,
        // at 0.6 against 1.2.
        Obstacle = Mover("Obstacle", "Obstacle", 1f, 1.2f);
        Add<ObstaclesControl>(Obstacle, o => o.Lenght = 1f);
        Add<obsCollision>(Obstacle);
        Atmospheric = Mover("AtmosphericObstacle", "Obstacle", 1f, 0.6f);
        Add<ObstaclesControl>(Atmospheric);
        Add<obsCollision>(Atmospheric);

        Coin = Mover("Coin", "Untagged", 0.6f, 0.6f);
        // The coin is raised 0.6 above the ground. Root sits at the origin, so this world position
        // equals its local position.
        Coin.transform.position = new Vector3(0, 0.6f, 0);
        Add<getCoin>(Coin);
        Gem = Mover("Gem", "Untagged", 0.6f, 0.6f);
        Add<getGem>(Gem);
        BonusRide = Mover("BonusRide", "Bonus", 0.8f, 0.8f);
        Add<setRide>(BonusRide);

        Key = Thrown("Key");
        Add<getKey>(Key);
        Item = Thrown("Item");
        Add<LensFlare>(Item);
        // The LensFlare is added first so GetComponent can find it when getItem is set up.
        Add<getItem>(Item, i => i.Lense = Item.GetComponent<LensFlare>());

        Star = Obj("Star", Root.transform);
        Add<MoveObject>(Star);
        Particle = Obj("Particle", Root.transform);
        Add<Destroy>(Particle, d => d.LongTime = 1f);
        // RideEffect is the same object as Particle, not a separate prefab.
        RideEffect = Particle;
        DustStorm = Obj("DustStorm", Root.transform);
        // The alarm is a UI object under the plain Root and removes itself 2 s after a copy is
        // made.
        AtomAlarm = UI("AtomAlarm", Root.transform);
        Image(AtomAlarm.transform, "Alarm");
        Add<Destroy>(AtomAlarm, d => d.LongTime = 2f);

        Rides = new GameObject[4];
        for (int i = 0; i < Rides.Length; i++) Rides[i] = Ride(i);
        // Players are built after Rides because each player's RidesSound array is sized from
        // Rides.Length.
        Players = new[] { Player("Star"), Player("Standard"), Player("Professional") };
        RidePreviews = new GameObject[3];
        for (int i = 0; i < RidePreviews.Length; i++)
        {
            RidePreviews[i] = Obj("RidePreview" + i, Root.transform);
            Audio(RidePreviews[i], Clip("RideShow" + i, 1f));
            Box(RidePreviews[i], 3, 3, 3);
            // Each preview has a 3-unit box collider and is placed on layer 8.
            RidePreviews[i].layer = 8;
        }
        // The boss is built last among these because it reads Key, which must already exist.
        Boss = BossPrefab();

        RecordRow = UI("RecordRow", Root.transform);
        RecordRow.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 50);
        RecordRow.AddComponent<Image>();
        Add<rowControl>(RecordRow, r =>
        {
            r.Texts = new[] { Text(RecordRow.transform, "Rank"), Text(RecordRow.transform, "Name"), Text(RecordRow.transform, "Score") };
            r.Images = new[] { RawImage(RecordRow.transform, "Avatar") };
            r.buttons = new[] { Button(RecordRow.transform, "RowAction") };
        });
    }

    /// <summary>A level piece: solid ground tagged Ground and the EndPoint where the next piece goes.</summary>
    static GameObject LevelPiece(string name)
    {
        GameObject p = Obj(name, Root.transform);
        GameObject ground = Obj("Ground", p.transform);
        ground.tag = "Ground";
        BoxCollider b = Box(ground, PieceLength, 1, 10);
        // With its centre at (10, -0.5), the 20×1 box spans x 0 to 20 with its top at y 0. That
        // surface is the ground the pieces share.
        b.center = new Vector3(PieceLength / 2, -0.5f, 0);
        GameObject point = Obj("Point", p.transform, PieceLength);
        Add<EndPoint>(p, e => e.Point = point);
        return p;
    }

    /// <summary>Something on the ground that the run moves toward the player and removes behind it.</summary>
    static GameObject Mover(string name, string tag, float width, float height)
    {
        GameObject g = Obj(name, Root.transform);
        g.tag = tag;
        // Centring the trigger at half its height puts its bottom at y 0, level with the ground
        // top.
        Box(g, width, height, 2, true, height / 2);
        Add<MoveObject>(g);
        return g;
    }

    /// <summary>What the boss throws at the player: it flies forward and has three animation states.</summary>
    static GameObject Thrown(string name)
    {
        GameObject g = Obj(name, Root.transform);
        Box(g, 0.8f, 1.5f, 3, true, 0.5f);
        Add<MoveObjectForward>(g, m => m.SpeedFactor = 1.2f);
        // Starting at -1 points at no state. After this, position animation is switched off on
        // every state, so the three states only time the change and do not move the object.
        AAAnimation a = Anim(g, -1, State("Low", Vector3.zero, 0.5f), State("High", Vector3.zero, 0.5f), State("Taken", Vector3.zero, 0.5f));
        foreach (AAAnimation.StatesInfo s in a.States) s.PositionAnimaton = false;
        return g;
    }

    static GameObject Ride(int index)
    {
        GameObject r = Obj("Ride" + index, Root.transform);
        r.tag = "Player";
        // Rides and players face +x after a 90° turn about y, the direction pickups come from.
        r.transform.rotation = Quaternion.Euler(0, 90, 0);
        Add<Rigidbody>(r);
        // The solid 1.2-tall body is centred at 0.6, so it stands on y 0. The seat is at the
        // body's top and the head is 1 unit above it.
        Box(r, 1.6f, 1.2f, 1f, false, 0.6f);
        Add<Animator>(r);
        GameObject seat = Obj("Seat", r.transform, 0, 1.2f);
        GameObject head = Obj("Head", r.transform, 0, 2.2f);
        Add<playerLocation>(r, p => p.Location = seat);
        Add<HeadRayLocation>(r, h => h.Location = head);
        Add<BaseRideControl>(r, b =>
        {
            // Only ride 2 starts with 3 health and regains its shield, 3 s after losing it. The
            // other rides start with 1 health and do not regain a shield.
            b.InitializeHealth = index == 2 ? 3 : 1;
            b.ReShield = index == 2;
            b.ReshieldTime = 3f;
        });
        if (index == 2)
        {
            // The camel speaks its own lines while it runs.
            Audio(r);
            Add<PlayerDialogShotor>(r, d => d.Dialogs = Clips("Shotor", 3, 1.5f).ToArray());
        }
        return r;
    }

    static GameObject Player(string name)
    {
        GameObject p = Obj("Player" + name, Root.transform);
        p.tag = "Player";
        p.transform.rotation = Quaternion.Euler(0, 90, 0);
        Add<Rigidbody>(p);
        Add<CapsuleCollider>(p, c =>
        {
            c.radius = 0.3f;
            c.height = 1.6f;
            // The capsule spans y 0 to 1.6 with radius 0.3, so it stands on the ground top.
            c.center = new Vector3(0, 0.8f, 0);
        });
        Add<Animator>(p);
        // All three player states animate scale toward one over 0.2 s, with position animation
        // switched off right after.
        AAAnimation a = Anim(p, -1, State("Shield", Vector3.zero, 0.2f, true), State("Normal", Vector3.zero, 0.2f, true), State("ShieldOff", Vector3.zero, 0.2f, true));
        foreach (AAAnimation.StatesInfo s in a.States) s.PositionAnimaton = false;
        Add<AnimationEvents>(p);
        GameObject head = Obj("Head", p.transform, 0, 1.5f);
        Add<HeadRayLocation>(p, h => h.Location = head);
        Add<PlayerMovment>(p);
        // The player gets two AudioSources before PlayerSoundControl is added.
        Audio(p);
        Audio(p);
        Add<PlayerSoundControl>(p, s =>
        {
            s.FootStep1 = Clip("FootStep1", 0.2f);
            s.FootStep2 = Clip("FootStep2", 0.2f);
            s.PareshDialog = Clips("Paresh", 2, 1f).ToArray();
            s.Die = Clips("Die", 2, 1f).ToArray();
            s.Revive = Clips("Revive", 1, 1f).ToArray();
            s.MotorJump = Clips("MotorJump", 1, 1f).ToArray();
            s.CloselyBoss = Clip("CloselyBoss", 1f);
            s.RidesSound = new RideSound[Rides.Length];
            // There is one entry per ride, each holding a single silent 1 s clip named Ride0Ride0
            // to Ride3Ride0, because Clips appends its own index.
            for (int i = 0; i < Rides.Length; i++) s.RidesSound[i] = new RideSound { Sounds = Clips("Ride" + i, 1, 1f).ToArray() };
        });
        Add<PlayerDialogControl>(p, d => d.Dialogs = Clips("Line", 3, 1.5f).ToArray());
        Add<PlayerClips>(p);
        return p;
    }

    static GameObject BossPrefab()
    {
        GameObject b = Obj("Boss", Root.transform);
        Animator root = Add<Animator>(b);
        Animator dozd = Add<Animator>(Obj("Dozd", b.transform));
        Animator inner = Add<Animator>(Obj("Inner", b.transform));
        GameObject loc1 = Obj("Location1", b.transform, -2, 0.5f);
        GameObject loc2 = Obj("Location2", b.transform, -2, 3f);
        GameObject locKey = Obj("LocationKey", b.transform, -2, 0.5f, 1f);
        // The three throw points face -x, back toward the player, and sit 2 units behind the boss
        // at ground, high and side positions.
        loc1.transform.rotation = loc2.transform.rotation = locKey.transform.rotation = Quaternion.Euler(0, -90, 0);
        GameObject thrown = Obj("Thrown", Root.transform);
        thrown.tag = "Obstacle";
        Add<Rigidbody>(thrown);
        Box(thrown, 0.8f, 0.8f, 2, true, 0.4f);
        // The thrown obstacle carries two boxes of the same size, one a trigger and one solid, on
        // a Rigidbody, and removes itself 4 s after a copy is made.
        Box(thrown, 0.8f, 0.8f, 2, false, 0.4f);
        Add<ObstaclesControl>(thrown);
        Add<obsCollision>(thrown);
        Add<Destroy>(thrown, d => d.LongTime = 4f);
        Add<BossShooterDozd>(b, s =>
        {
            // Both throw heights use the same thrown prefab, and the key comes from the Key prefab
            // built earlier.
            s.ObsLoc1 = new[] { thrown };
            s.ObsLoc2 = new[] { thrown };
            s.Key = Key;
            s.Location1 = loc1;
            s.Location2 = loc2;
            s.LocationKey = locKey;
            s.Keys = new List<float>();
            s.Preiod = 1.5f;
            s.ForceZamin = 12f;
            s.ForceAsemon = 14f;
            s.InnerAnim = inner;
            s.DozdAnim = dozd;
        });
        Add<BossClips>(b, c =>
        {
            c.Root = root;
            c.Inner = dozd;
        });
        return b;
    }
}
