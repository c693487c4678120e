// Stand-in for the DOTween library: only its namespace, which GameManager names in a using line and
// does not otherwise use.
namespace DG.Tweening
{
}
