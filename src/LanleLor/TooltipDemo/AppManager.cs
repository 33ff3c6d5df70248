/*
 * Declares the two pointer input modes, mouse and controller, plus a parameterless callback type.
 */
namespace LanleLor.TooltipDemo
{
    public enum PointerMode
    { Mouse, Controller }

    //* 画面ポインタ系列の処理のデリゲート
    public delegate void PointerReactor();
}
