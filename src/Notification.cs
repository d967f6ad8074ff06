/*
 * Declares the notification provider contract on top of IProvider, covering enable state,
 * registration and daily scheduling.
 */
using BrataRen.Framework.Services;
using UnityEngine;

public interface Notification: IProvider
{
    void Init();
    bool isEnabled { get; set; }
    void ToggleNotifications(bool enabled);
    void RegisterNotificationService();
    void SetDailyLevelNotifications(double time);
}
