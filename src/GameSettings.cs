/// <summary>
/// 难度设置：36种层砖的生成权重(序号即层砖类型)，道具、金币、敌人的生成概率。
/// 字段值为第1关的设置；之后的关卡由GameManager.SetDifficulty改写权重。
/// </summary>
[System.Serializable]
public class GameSettings
{
    /// <summary>
    /// Type 0, and the only setting with a gap range: its platform sits 1.5 to 2.5 units above the
    /// previous one.
    /// </summary>
    public TileSetting grassL = new TileSetting { weight = 10f, minHeight = 1.5f, maxHeight = 2.5f };   //0
    /// <summary>
    /// At level 1 only types 0 to 2 carry weight, 10, 20 and 5, so grassM holds 20 of the 35 total;
    /// this one's gap range stays 0 to 0.
    /// </summary>
    public TileSetting grassM = new TileSetting { weight = 20f };   //1
    public TileSetting grassS = new TileSetting { weight = 5f };   //2
    /// <summary>
    /// Weight 0 and gap range 0 to 0 for this and every later type.
    /// </summary>
    public TileSetting sandL = new TileSetting();   //3
    public TileSetting sandM = new TileSetting();   //4
    public TileSetting sandS = new TileSetting();   //5
    public TileSetting rockL = new TileSetting();   //6
    public TileSetting rockM = new TileSetting();   //7
    public TileSetting rockS = new TileSetting();   //8
    /// <summary>
    /// Types 9 to 20 are the L and M moving tiles by ground, and the small moving ones are 21 to
    /// 26, so Tile's direction string follows this numbering.
    /// </summary>
    public TileSetting grassL_MovingVertically = new TileSetting();   //9
    public TileSetting grassM_MovingVertically = new TileSetting();   //10
    public TileSetting grassL_MovingHorizontally = new TileSetting();   //11
    public TileSetting grassM_MovingHorizontally = new TileSetting();   //12
    public TileSetting sandL_MovingVertically = new TileSetting();   //13
    public TileSetting sandM_MovingVertically = new TileSetting();   //14
    public TileSetting sandL_MovingHorizontally = new TileSetting();   //15
    public TileSetting sandM_MovingHorizontally = new TileSetting();   //16
    public TileSetting rockL_MovingVertically = new TileSetting();   //17
    public TileSetting rockM_MovingVertically = new TileSetting();   //18
    public TileSetting rockL_MovingHorizontally = new TileSetting();   //19
    public TileSetting rockM_MovingHorizontally = new TileSetting();   //20
    public TileSetting grassS_MovingVertically = new TileSetting();   //21
    public TileSetting grassS_MovingHorizontally = new TileSetting();   //22
    public TileSetting sandS_MovingVertically = new TileSetting();   //23
    public TileSetting sandS_MovingHorizontally = new TileSetting();   //24
    public TileSetting rockS_MovingVertically = new TileSetting();   //25
    public TileSetting rockS_MovingHorizontally = new TileSetting();   //26
    /// <summary>
    /// Types 27 to 29 are the quicksand tiles that Tile counts down and recycles once stepped on.
    /// </summary>
    public TileSetting quicksandL = new TileSetting();   //27
    public TileSetting quicksandM = new TileSetting();   //28
    public TileSetting quicksandS = new TileSetting();   //29
    public TileSetting snowL = new TileSetting();   //30
    public TileSetting snowM = new TileSetting();   //31
    public TileSetting snowS = new TileSetting();   //32
    public TileSetting iceL = new TileSetting();   //33
    public TileSetting iceM = new TileSetting();   //34
    public TileSetting iceS = new TileSetting();   //35

    /// <summary>
    /// Probabilities from 0 to 1, one for each kind of spawned extra.
    /// </summary>
    public float itemProbability = 0.2f;        //道具生成概率(幸运道具期间为0.33)
    public float coinProbability = 0.5f;        //金币生成概率
    public float enemyProbability = 0f;         //敌人生成概率(第11关起为0.12)
}
