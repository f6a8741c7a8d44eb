/*
 * System kinds. GetCurrentSys returns null when the stored system's kind differs.
 */
namespace NORTERIX
{
public enum ModeSystemType
{
    Navigation
}
}
