/*
 * Holds three parallel inspector arrays, where index i pairs a related script name, a collider
 * kind (attack, damage or floor contact) and a sphere collider.
 */
using UnityEngine;

public class cmCollider : MonoBehaviour
{
    public enum eColliderKind
    {
        attack,			//攻撃判定データ
        damage,			//ダメージ判定データ
        push,			//床との接触判定データ
    }

    public string[]                 names   = new string[3]{ string.Empty, string.Empty, string.Empty };    //関連スクリプト名
    public eColliderKind[]          kinds   = new eColliderKind[3]{ eColliderKind.attack, eColliderKind.damage, eColliderKind.push };
    public SphereCollider[]         hits    = new SphereCollider[3];            //選択ブロック用
}
