/*
 * Inspector data giving a sphere count from one to three and an array of sphere colliders,
 * initially one slot.
 */
using UnityEngine;

public class cmSphereCollider : MonoBehaviour
{
    public enum eColliderCount
    {
        _1 = 1,
        _2 = 2,
        _3 = 3,
    }

    public eColliderCount num = eColliderCount._1;          //配置球数
    public SphereCollider[]  hit     = new SphereCollider[1];            //選択ブロック用
}
