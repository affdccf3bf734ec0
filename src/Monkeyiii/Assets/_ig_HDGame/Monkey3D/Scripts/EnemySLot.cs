// 轉輪上的敵人: 就是 Monkey3D_Protocol 的 ENEMY 編號
public enum EnemySLot
{
    LAND = Monkey3D_Protocol.ENEMY_GOD,
    FIRE_DRAGON = Monkey3D_Protocol.ENEMY_DRAGON,
    AIR = Monkey3D_Protocol.ENEMY_PRINCESS,
    SEA = Monkey3D_Protocol.ENEMY_SPIDER,
}
