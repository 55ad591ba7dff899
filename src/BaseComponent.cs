/*
 * Base for placeable parts that tracks whether a part can move and is installed; installing again
 * first uninstalls.
 */
using UnityEngine;

public class BaseComponent : MonoBehaviour
{
    [SerializeField] protected bool isStationary;

    public bool IsMovable => !isStationary;

    [SerializeField] protected bool installed;

    public bool Installed => installed;

    public virtual void Install()
    {
        if (installed) Uninstall();
    }

    public virtual void Uninstall()
    {
        installed = false;
    }
}
