//操作方式: 服务器的operation_type与选择按钮1-3
public enum PlayGameMode { None = 0, FaceMotion = 1, Gyro = 2, PhoneTouch = 3 }

public enum GameType { Entertainment, Challenge }

/// <summary>
/// Index order of ChangeUIBg's bgList in GameMenu: 9x16 sprite at 0, 18x39 at 1.
/// </summary>
public enum ScreenResolution { Normal_9x16, IphoneX_18x39 }

public enum GameTipState { Normal, AutoDestory, ApplicateQuit }

/// <summary>
/// Order is the index into threeAirplane built in Scenes.Airplane: small 0, mid 1, big 2.
/// </summary>
public enum AirplaneKind { SmallAirplane, MidAirplane, BigAirplane }

public enum BubbleKind { NormalBubble, SuperBubble }

//CreateVirus的0-5
public enum VirusKind { MiniVirus, SmallVirus, MiddleVirus, BigVirus, HugeVirus, SupreVirus }

//与GamePropCount的道具顺序一致
public enum PropAddBuff { MiddleAirplaneBuff, HighAirplaneBuff, TwinAirplaneBuff, VirusSlowBuff, VirusBiggerBuff, VirusWeakBuff }
