/*
 * Button event kinds. ButtonObjMap treats any kind other than city and food as animation.
 */
namespace NORTERIX
{
public enum EVENT_TYPE
{
    EVENT_CITY,
    EVENT_FOOD,
    EVENT_ANIMATION
}
}
