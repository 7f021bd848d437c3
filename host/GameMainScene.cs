// The GameMain scene: GameMain with its prefabs, UIManager with every panel and button it names,
// AudioManage with its clips, NumSpriteManager with its sprite sets, FPSDisplay and the camera.
// Sizes are in canvas units; colliders carry the tags the scripts test.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

static partial class Scenes
{
    /// <summary>
    /// A new root object holding T, with the tag the scripts test and a SphereCollider of the given
    /// radius; Show.Print prints a position only for objects with a collider.
    /// </summary>
    static T Tagged<T>(string name, string tag, float radius) where T : Component, new()
    {
        T part = Add<T>(name);
        part.gameObject.tag = tag;
        part.gameObject.AddComponent<SphereCollider>().radius = radius;
        return part;
    }

    /// <summary>
    /// With no parent the effect stands alone and is passed to UnityPlayer.Prefab, as superBubble
    /// and hitEffect0 to hitEffect5 are; with a parent it is just a child of that object.
    /// </summary>
    static GameObject Effect(string name, Transform parent = null)
    {
        GameObject effect = Go(name, parent);
        if (parent == null) UnityPlayer.Prefab(effect);
        return effect;
    }

    static AirplaneSetting Airplane()
    {
        AirplaneSetting plane = UnityPlayer.Prefab(Tagged<AirplaneSetting>("Airplane", "Airplane", 60f));
        plane.moveObj = plane.transform;
        plane.gyroThreshold = 0.07f;
        // Listed in AirplaneKind order, so threeAirplane[i] holds the model of kind i; each angle
        // gives that model one bullet.
        var models = new (AirplaneKind kind, float[] angles)[]
        {
            (AirplaneKind.SmallAirplane, new[] { 0f }),
            (AirplaneKind.MidAirplane, new[] { 8f, -8f }),
            (AirplaneKind.BigAirplane, new[] { 15f, 0f, -15f }),
        };
        plane.threeAirplane = models.Select(m =>
        {
            ThreeAirplane model = Add<ThreeAirplane>(m.kind.ToString(), plane.transform);
            model.gameObject.AddComponent<Image>().sprite = Sprite("plane_" + m.kind);
            model.airplaneKind = m.kind;
            model.bulleAngle = m.angles;
            // One spawn point per angle, so createBulletPos and bulleAngle share indexes; x is -3
            // times the angle, so MidAirplane's 8 and -8 give x -24 and 24, and BigAirplane's 15,
            // 0, -15 give -45, 0, 45, all at y 100.
            model.createBulletPos = m.angles.Select((a, i) =>
            {
                Transform point = Go("bulletPos" + i, model.transform).transform;
                point.localPosition = new Vector3(-a * 3f, 100f, 0f);
                return point;
            }).ToArray();
            return model;
        }).ToArray();
        plane.invincleAnim = Add<Animator>("planeBody", plane.transform);
        plane.invincleCircleEffect = Effect("invincleCircleEffect", plane.transform);
        plane.invincleCircleEffect.SetActive(false);
        plane.deadEffect = Effect("deadEffect", plane.transform);
        plane.deadEffect.AddComponent<DelayDestroy>();

        BulletSetting bullet = UnityPlayer.Prefab(Tagged<BulletSetting>("Bullet", "Bullet", 20f));
        bullet.gameObject.AddComponent<Image>().sprite = Sprite("bubble");
        plane.bulletPrefab = bullet;
        plane.superBubblePrefab = Effect("superBubble");
        plane.changePlaneEffect = Effect("changePlaneEffect");
        return plane;
    }

    /// <summary>
    /// Scale is set on the root, so the body, hp text and effects under it share it.
    /// </summary>
    static VirusSetting Virus(VirusKind kind, float scale)
    {
        VirusSetting virus = UnityPlayer.Prefab(Tagged<VirusSetting>(kind.ToString(), "Virus", 50f));
        virus.transform.localScale = Vector3.one * scale;
        virus.currVirus = kind;
        // The body's sprite is virus_ plus the kind, e.g. virus_MiniVirus; Show.Print marks this
        // Animator anim=BeHit while its layer-0 state is BeHit.
        Add<Animator>("body", virus.transform).gameObject.AddComponent<Image>().sprite = Sprite("virus_" + kind);
        virus.hpText = Text("hpText", virus.transform);
        virus.addHpEffect = Effect("addHpEffect", virus.transform);
        virus.boomEffect = Add<DelayDestroy>("boomEffect", virus.transform);
        return virus;
    }

    static PropSignUISetting Prop(PropAddBuff buff)
    {
        // Tagged Buff, with the sprite prop_ plus the buff, e.g. prop_VirusSlowBuff.
        PropSignUISetting prop = UnityPlayer.Prefab(Tagged<PropSignUISetting>("Prop_" + buff, "Buff", 50f));
        prop.addBuff = buff;
        prop.gameObject.AddComponent<Image>().sprite = Sprite("prop_" + buff);
        return prop;
    }

    static void GameMainScene()
    {
        // Camera width matches the canvas's 1080: a 1080x1920 screen gives height 1920,
        // orthographicSize 960 and aspect 0.5625, so the view spans 2 × 960 × 0.5625 = 1080 units.
        float height = 1080f * Screen.height / Screen.width;
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.orthographicSize = height / 2f;
        camera.aspect = 1080f / height;

        GameMain main = Add<GameMain>("GameMain");
        main.aipPlanePrefab = Airplane();
        // Indexed by VirusKind, from MiniVirus at 0.6 up to SupreVirus at 2; both arrays have six
        // entries, one per member of VirusKind and PropAddBuff, in enum order.
        float[] scales = { 0.6f, 0.8f, 1f, 1.2f, 1.4f, 2f };
        main.virusPrefab = Enumerable.Range(0, 6).Select(i => Virus((VirusKind)i, scales[i])).ToArray();
        main.gamePropPrefab = Enumerable.Range(0, 6).Select(i => Prop((PropAddBuff)i)).ToArray();
        main.gameBuffPrefab = UnityPlayer.Prefab(Add<GameBuffSetting>("GameBuff"));
        main.hitVirusEffect = Enumerable.Range(0, 6).Select(i => Effect("hitEffect" + i)).ToArray();

        UIManager ui = Add<UIManager>("UIManager");
        ui.canvas = Canvas();
        Transform c = ui.canvas.transform;
        ui.cameraViewRender = Go("cameraViewRender", c);
        ui.bgUI = Image("bgUI", c, "game_bg");
        ui.maskUI = Image("maskUI", c);

        ui.hpUI = Add<HpUISetting>("hpUI", c);
        ui.hpUI.hpParent = Go("hpParent", ui.hpUI.transform);
        // Three hearts, hp0 to hp2, start full; NumSpriteManager.hp holds full at 0 and empty at
        // 1.
        ui.hpUI.hpList = Enumerable.Range(0, 3).Select(i => Image("hp" + i, ui.hpUI.hpParent.transform, "hp_full")).ToArray();

        ui.coinUI = Add<CoinUISetting>("coinUI", c);
        ui.coinUI.coinParent = Go("coinParent", ui.coinUI.transform);
        ui.coinUI.coinText = Text("coinText", ui.coinUI.coinParent.transform, "0");

        ui.virusCountUI = Add<VirusCountUISetting>("virusCountUI", c);
        ui.virusCountUI.virusCountSlider = Image("virusCountSlider", ui.virusCountUI.transform, "virus_bar");
        ui.virusCountUI.virusCountText = Text("virusCountText", ui.virusCountUI.transform);

        EnergySliderUISetting energy = ui.energySliderUI = Add<EnergySliderUISetting>("energySliderUI", c);
        energy.energySliderUI = Image("energyFill", energy.transform, "energy_bar");
        // Show.Print shows an Image's fill only below 1, so this prints fill=0.00 until it grows.
        energy.energySliderUI.fillAmount = 0f;
        energy.headUI = Image("headUI", energy.transform, "energy_head");
        energy.mouthTipUI = Image("mouthTipUI", energy.transform, "open_mouth_tip").gameObject;
        energy.mouthTipUI.SetActive(false);
        energy.effect = Effect("energyFullEffect", energy.transform);
        energy.effect.SetActive(false);
        // Named after its handler, ClickSuperBubbleBtn, so the host's click command finds it and
        // calls UIManager's handler of that name.
        energy.superBubbleBtnUI = Button(energy.transform, ui, "ClickSuperBubbleBtn");
        energy.superBubbleMaskUI = Image("superBubbleMaskUI", energy.superBubbleBtnUI.transform, "super_mask");

        ui.airplaneLineUI = Add<AirplaneLineUISetting>("airplaneLineUI", c);
        ui.airplaneLineUI.mouthCircleUI = Image("mouthCircleUI", ui.airplaneLineUI.transform, "mouth_circle");
        ui.airplaneLineUI.lineUI = Image("lineUI", ui.airplaneLineUI.transform, "line");

        ui.countDownUI = Add<CountDownUISetting>("countDownUI", c);
        // No sprite yet; NumSpriteManager.countDownNum holds count_1 to count_3 at 0 to 2.
        ui.countDownUI.countDownImage = ui.countDownUI.gameObject.AddComponent<Image>();
        ui.virusComingUI = Image("virusComingUI", c, "virus_coming");
        ui.levelTextUI = Text("levelTextUI", c);
        ui.gameNameUI = Image("gameNameUI", c, "game_name");
        ui.propTipParent = Go("propTipParent", c).transform;

        PropTipUISetting tip = UnityPlayer.Prefab(Add<PropTipUISetting>("PropTip"));
        tip.fill = Image("fill", tip.transform, "tip_fill");
        tip.type = Image("type", tip.transform);
        tip.name = Text("name", tip.transform);
        ui.propTipPrefab = tip;

        GameEndUISetting end = ui.gameEndUI = Add<GameEndUISetting>("gameEndUI", c);
        // Both end panels start inactive, and Show.Print skips an inactive object with all its
        // children.
        end.getCoinPanel = Go("getCoinPanel", end.transform, false);
        Transform coins = end.getCoinPanel.transform;
        end.preLevelPanel = Go("preLevelPanel", coins);
        // Three images each, hundreds to ones; the current-level panel is kept only through its
        // digits.
        end.preLevelList = Digits("preLevel", end.preLevelPanel.transform);
        end.currLevelList = Digits("currLevel", Go("currLevelPanel", coins).transform);
        end.nextLevelPanel = Go("nextLevelPanel", coins);
        end.nextLevelList = Digits("nextLevel", end.nextLevelPanel.transform);
        end.getCoinText = Text("getCoinText", coins);
        end.leftIcon = Image("leftIcon", coins, "arrow");
        end.rightIcon = Image("rightIcon", coins, "arrow");
        // These two buttons sit in no field; they are reached by their names and call UIManager's
        // handlers of the same names.
        Button(coins, ui, "ClickGetCoinBtn");
        Button(coins, ui, "ClickGetDoubleCoinBtn");
        end.relifePanel = Go("relifePanel", end.transform, false);
        end.relifeTime = Image("relifeTime", end.relifePanel.transform);
        Button(end.relifePanel.transform, ui, "ClickRelifeBtn");
        end.winEffect = Effect("winEffect", end.transform);
        end.defeatEffect = Effect("defeatEffect", end.transform);

        ui.guide = Go("guide", c);
        Add<Animator>("guideAnim", ui.guide.transform);
        ui.loadingMask = Go("loadingMask", c, false);
        // No target, so Kit.Button adds no click call; the button carries the name
        // ClickScreenShotBtn and the record_idle sprite over the plain button sprite.
        ui.screenShotBtnUI = Button("ClickScreenShotBtn", c, null, null);
        ui.screenShotBtnUI.image.sprite = Sprite("record_idle");
        Image("screenShotTip", ui.screenShotBtnUI.transform, "record_tip");
        ui.exitBtnUI = Button(c, ui, "ClickExitBtn");

        AudioManage audio = Add<AudioManage>("AudioManage");
        // Every public AudioClip field of AudioManage gets a clip named after the field without
        // its first five characters, e.g. audioBg gives Bg; audioBg and audioBossAppear last 30 s,
        // 1,323,000 samples at 44100 Hz, the rest 1 s.
        foreach (var field in typeof(AudioManage).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(audio, Clip(field.Name.Substring(5), field.Name == "audioBg" || field.Name == "audioBossAppear" ? 30f : 1f));

        NumSpriteManager numbers = Add<NumSpriteManager>("NumSpriteManager");
        numbers.hp = new[] { Sprite("hp_full"), Sprite("hp_empty") };
        numbers.countDownNum = Enumerable.Range(1, 3).Select(i => Sprite("count_" + i)).ToArray();
        // probImage indexes 0 to 5 as slow, bigger, twin, middle, high, weak.
        numbers.probImage = new[] { "slow", "bigger", "twin", "middle", "high", "weak" }.Select(n => Sprite("buff_" + n)).ToArray();
        // Ten digit sprites each, index equal to the digit, e.g. level_num7 at 7.
        numbers.levelNum = Sprites("level_num", 10).ToArray();
        numbers.relifeNum = Sprites("relife_num", 10).ToArray();

        Add<FPSDisplay>("FPSDisplay");
    }
}
