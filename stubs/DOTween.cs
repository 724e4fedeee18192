// Stand-in for the DOTween store asset: the namespace that TutorialScript names in a using. Not the
// asset's code.
namespace DG.Tweening
{
}
