/// <summary>
/// Enum order fixes numeric values; reordering changes stored or compared pickups.
/// </summary>
public enum Run_PropsType
{
	Gold,						//金币
	Magnet,						//磁铁
	Superman,					//无敌
	JetCans,					//喷气罐
	SpeedX2,					//加速跑
	ScoreX2,					//双倍分
	SpeedSlow,					//减速跑
	OperationReversed,			//操作反转
	
}
