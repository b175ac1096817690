/*
 * Device-type codes carried in byte 0 of a device ID, as IPIDDravevio switches on them.
 */
namespace ManagerCenter.Base
{
    public enum CtrInfoType
    {
        Unit_Home = 97,     //'a' 室内机
        Unit_Gate = 98,     //'b' 室内分机
        Unit_DoorM1 = 50,   //'2' 主呼门口机
        Unit_DoorS1 = 53,   //'5' 从机门口机
        Unit_DoorS2 = 52,   //'4'
        Fence = 0x11,       //围墙机
        OfficeBuild = 0x12, //办公
        GardenPhone = 0x13, //花园电话
        StopCarSet = 0x14,
        Mall = 0x15         //购物中心
    }
}
