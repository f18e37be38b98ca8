/// <summary>
/// Declares shared game enumerations and one plain data struct, covering AI kinds, buff effects,
/// materials, camera angle and camera events, and shop or owned selections; most members carry
/// explicit integer values.
/// </summary>
public enum AIType
{
    AITYPE_None = 0,
    AITYPE_GeneralCar = 1,      //下行碰到并长时间不动，停止处理，
    AITYPE_ArmoredCar = 2       //防护车行车路线为垂直上下线，限制速度速度并增加防护时间，
}

public enum BUFFTYPE
{
    BUFFTYPE_ADDSPEED = 1,          //加速
    BUFFTYPE_ADDBLOOD = 2,          //加血
    BUFFTYPE_ADDHURT = 3,           //加伤害
    BUFFTYPE_ADDINVINCIBLECOUNT = 4,//增加无敌次数
    BUFFTYPE_MINUSSPEED = 5,        //减速
    BUFFTYPE_MINUSBLOOD = 6,        //减血
    BUFFTYPE_ADDINJURED = 7,        //增加伤害概率
    BUFFTYPE_DIZZINESS = 8,         //眩晕
    BUFFTYPE_CHAOS = 9, 			//混乱
	BUFFTYPE_IMMOBILIZED = 11,		//定身
	BUFFTYPE_ROTATESKILL = 12,		//旋转技能
    /// <summary>
    /// BUFFTYPE_MAX takes the value 13, one past ROTATESKILL. Value 10 is skipped, so it is not a
    /// count of the eleven buff kinds.
    /// </summary>
    BUFFTYPE_MAX,
};


public enum MaterialType
{
    Material =0,
    Component=1,
    Lucky=2,
}

public enum CameraAngle
{
    low=0,
    /// <summary>
    /// high gets the implicit value 1, following low = 0.
    /// </summary>
    high,
}
public enum CameraEvent
{
	none = 0,
	RotateAround = 1,
	InitVelocity = 2,
	Accelerate = 3,
	Drifting = 4,
	Impact = 5
}

public struct CarTable
{
    public int carId;
    public int have;
}
public enum CatType
{
    Catilde = 0,
    Catstart = 1,
    Cating = 2,
}

public enum ColorType
{
    empty=0,
    green =1,
    yellow=2,
    red =3

}
public enum CurType
{
    shopCar = 0,
    MeCar=1,
    shopEffect=2,
    MeEffect=3,
}
