namespace City.Models;

/// <summary>Роли в контексте ЦАСОА (кнопка «Войти как» и демо).</summary>
public enum UserRole
{
    /// <summary>Администратор ЦАСОСУДД.</summary>
    Adm,
    /// <summary>Старший оператор ЦАСОСУДД.</summary>
    So,
    /// <summary>Демо-пользователь.</summary>
    Se
}
