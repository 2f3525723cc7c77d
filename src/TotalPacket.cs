/// <summary>
/// Fans incoming protocol objects out to whatever code has subscribed to them. Each message type
/// has three parts: a public event, a public Call_ method that raises it, and a nested delegate
/// type that fixes the handler signature. Code holding a NetworkEvent instance attaches handlers
/// with += and detaches them with -=. Whoever has an rs_ object passes it to the matching Call_
/// method, which runs the attached handlers synchronously, in attachment order, on the caller's
/// thread. The class keeps no state apart from the handler lists. It never queues, orders or
/// remembers messages, so a message raised while nobody is attached is dropped.
/// </summary>
public sealed class NetworkEvent
{
/// <summary>
/// rs_error_event is a field-like event. Code outside the class can only add or remove handlers;
/// reading or invoking the underlying delegate is possible only inside this class, which is why
/// every raise goes through a Call_ method. The value is null until the first handler is attached
/// and becomes null again once the last one is removed. The Call_ methods test for that null before
/// invoking.
/// </summary>
public event __rs_error rs_error_event;
/// <summary>
/// Handler lists belong to the instance, not the type. Two NetworkEvent objects keep separate
/// lists, so a handler attached to one is never reached through Call_ methods on the other.
/// Messages therefore have to be raised on the same instance the subscribers attached to.
/// </summary>
public event __rs_char_create rs_char_create_event;
/// <summary>
/// An attached handler that is an instance method holds a reference to its target object. That
/// object stays reachable as long as this NetworkEvent is reachable and the handler stays attached;
/// detaching it with -= releases the reference.
/// </summary>
public event __rs_char_load rs_char_load_event;
public event __rs_char_select rs_char_select_event;
public event __rs_char_all_delete rs_char_all_delete_event;
public event __rs_stat_load rs_stat_load_event;
public event __rs_formal_load rs_formal_load_event;
public event __rs_view_load rs_view_load_event;
/// <summary>
/// rs_view_load_event and rs_view_load_end_event are independent and share no state here. A
/// subscriber that needs both must attach to each one. Any relationship between them depends only
/// on the order in which callers invoke Call_rs_view_load and Call_rs_view_load_end.
/// </summary>
public event __rs_view_load_end rs_view_load_end_event;
public event __rs_equip_update rs_equip_update_event;
public event __rs_equip_exchange_update rs_equip_exchange_update_event;
public event __rs_monster_kill rs_monster_kill_event;
public event __rs_item_create rs_item_create_event;
public event __rs_item_sell rs_item_sell_event;
public event __rs_spot_join rs_spot_join_event;
public event __rs_item_upgrade rs_item_upgrade_event;
public event __rs_item_update rs_item_update_event;
public event __rs_item_list_sell rs_item_list_sell_event;
public event __rs_skill_clear rs_skill_clear_event;
public event __rs_char_update rs_char_update_event;
public event __rs_item_use rs_item_use_event;
public event __rs_user_update rs_user_update_event;
/// <summary>
/// Adding a null delegate with += leaves the event unchanged. Removing a handler that was never
/// attached with -= does nothing and does not throw, so unbalanced removals are harmless.
/// </summary>
public event __rs_alive rs_alive_event;
public event __rs_char_level_up rs_char_level_up_event;
public event __rs_open_char_slot rs_open_char_slot_event;
/// <summary>
/// Every event name is the protocol name plus _event, which gives the doubled rs_set_event_event
/// here. Its raiser is Call_rs_set_event, and its delegate type keeps the single name
/// __rs_set_event.
/// </summary>
public event __rs_set_event rs_set_event_event;
public event __rs_spot_rejoin rs_spot_rejoin_event;
public event __rs_spot_result rs_spot_result_event;
public event __rs_item_changed rs_item_changed_event;
public event __rs_pvp_spot_rejoin rs_pvp_spot_rejoin_event;
public event __rs_spot_dead rs_spot_dead_event;
public event __rs_pvp_spot_cmd rs_pvp_spot_cmd_event;
/// <summary>
/// rs_pvp_battle_search_event and rs_pvp_battle_matched_event share nothing in this class. Raising
/// one neither requires nor triggers the other, so any sequence between them exists only in the
/// order callers use.
/// </summary>
public event __rs_pvp_battle_search rs_pvp_battle_search_event;
public event __rs_pvp_battle_matched rs_pvp_battle_matched_event;
public event __rs_tower_join rs_tower_join_event;
public event __rs_tower_result rs_tower_result_event;
public event __rs_statistics_gocha rs_statistics_gocha_event;
public event __rs_statistics_spot_drop rs_statistics_spot_drop_event;
public event __rs_statistics_combine rs_statistics_combine_event;
public event __rs_statistics_goldpot rs_statistics_goldpot_event;
public event __rs_piece_have_char_search rs_piece_have_char_search_event;
public event __rs_pvp_spot_join rs_pvp_spot_join_event;
public event __rs_combine_piece rs_combine_piece_event;
public event __rs_combine_item rs_combine_item_event;
public event __rs_update_timer rs_update_timer_event;
public event __rs_friend_list rs_friend_list_event;
/// <summary>
/// The same holds for every event whose name ends in _end. Each is a separate event with its own
/// handlers, and the class keeps no count of earlier list messages to check the end message
/// against.
/// </summary>
public event __rs_friend_list_end rs_friend_list_end_event;
public event __rs_accept_friend rs_accept_friend_event;
public event __rs_invite_friend_serial rs_invite_friend_serial_event;
public event __rs_invite_friend_nickname rs_invite_friend_nickname_event;
public event __rs_remove_friend rs_remove_friend_event;
public event __rs_recommended_friend_list rs_recommended_friend_list_event;
public event __rs_dashboard_info rs_dashboard_info_event;
public event __rs_helper_list rs_helper_list_event;
public event __rs_helper_list_end rs_helper_list_end_event;
public event __rs_helper_history rs_helper_history_event;
public event __rs_post_list rs_post_list_event;
public event __rs_post_list_end rs_post_list_end_event;
public event __rs_read_post rs_read_post_event;
public event __rs_read_post_all rs_read_post_all_event;
public event __rs_channel_info rs_channel_info_event;
public event __rs_join_channel rs_join_channel_event;
public event __rs_send_chat rs_send_chat_event;
public event __rs_check_nickname rs_check_nickname_event;
public event __rs_create_nickname rs_create_nickname_event;
public event __rs_set_user_country rs_set_user_country_event;
public event __rs_collection_list rs_collection_list_event;
public event __rs_collection_list_end rs_collection_list_end_event;
public event __rs_send_alarm rs_send_alarm_event;
public event __rs_user_info rs_user_info_event;
public event __rs_facebook_friend_list rs_facebook_friend_list_event;
public event __rs_facebook_friend_list_end rs_facebook_friend_list_end_event;
public event __rs_update_facebook_id rs_update_facebook_id_event;
public event __rs_auto_sell rs_auto_sell_event;
public event __rs_send_friendship_point rs_send_friendship_point_event;
public event __rs_send_friendship_point_facebook rs_send_friendship_point_facebook_event;
public event __rs_update_extra_stat rs_update_extra_stat_event;
public event __rs_attendance_list rs_attendance_list_event;
public event __rs_register_attendance rs_register_attendance_event;
public event __rs_event_area_list rs_event_area_list_event;
public event __rs_change_gender rs_change_gender_event;
public event __rs_create_buff rs_create_buff_event;
public event __rs_buff_list rs_buff_list_event;
public event __rs_pvp_result rs_pvp_result_event;
public event __rs_friend_list_tower rs_friend_list_tower_event;
public event __rs_friend_list_tower_end rs_friend_list_tower_end_event;
public event __rs_rb_mystatus rs_rb_mystatus_event;
public event __rs_rb_ranklist rs_rb_ranklist_event;
public event __rs_rb_startmatch rs_rb_startmatch_event;
public event __rs_send_teasemsg rs_send_teasemsg_event;
public event __rs_rb_weekresult rs_rb_weekresult_event;
public event __rs_rb_confirm_weekresult rs_rb_confirm_weekresult_event;
public event __rs_pvp_userinfo rs_pvp_userinfo_event;
public event __rs_rb_revenge_result rs_rb_revenge_result_event;
public event __rs_regist_account rs_regist_account_event;
public event __rs_latest_appversion rs_latest_appversion_event;
public event __rs_start_install rs_start_install_event;
public event __rs_shop_item_buy rs_shop_item_buy_event;
public event __rs_purchase_buy rs_purchase_buy_event;
public event __rs_direct_buy rs_direct_buy_event;
public event __rs_purchase_item rs_purchase_item_event;
public event __rs_item_sale_data rs_item_sale_data_event;
public event __rs_register_push rs_register_push_event;
public event __rs_unregister_push rs_unregister_push_event;
public event __rs_create_backupkey rs_create_backupkey_event;
public event __rs_get_backupkey rs_get_backupkey_event;
public event __rs_move_account rs_move_account_event;
public event __rs_move_account_info rs_move_account_info_event;
public event __rs_version rs_version_event;
public event __rs_force_disconnect rs_force_disconnect_event;
public event __rs_account_create rs_account_create_event;
/// <summary>
/// A handler may detach itself while it runs, for example a one-shot handler on rs_login_event. The
/// current raise still finishes with the handler list that was read when it was invoked, because
/// delegates are immutable. The removal takes effect from the next Call_rs_login onward.
/// </summary>
public event __rs_login rs_login_event;
public event __rs_logout rs_logout_event;
public event __rs_handshake rs_handshake_event;
public event __rs_notice_data rs_notice_data_event;
public event __rs_hungryapp_auth_check rs_hungryapp_auth_check_event;
public event __rs_boost_event_status rs_boost_event_status_event;
public event __rs_server_features rs_server_features_event;
public event __rs_access_token rs_access_token_event;
public event __rs_inappcode rs_inappcode_event;
public event __rs_open_transaction rs_open_transaction_event;
public event __rs_confirm_inapp_result rs_confirm_inapp_result_event;
public event __rs_verify_iap_receipt rs_verify_iap_receipt_event;
public event __rs_confirm_inapp_google rs_confirm_inapp_google_event;
public event __rs_use_coupon rs_use_coupon_event;
public event __rs_relogin rs_relogin_event;
/// <summary>
/// A new message type needs three matching additions: an event here, a Call_ method below and a
/// delegate type at the end of the class. The compiler rejects an event whose delegate type is
/// missing. A missing Call_ method still compiles, but then outside code has no way to raise that
/// event.
/// </summary>
public event __rs_new_post rs_new_post_event;

/// <summary>
/// With handlers A and then B attached, Call_rs_error(p) runs A(p) and then B(p) before returning.
/// With no handler attached, the null test skips the invocation, so an rs_error raised while
/// nothing is subscribed has no effect and leaves no trace.
/// </summary>
public void Call_rs_error(rs_error Protocol) {
	// The test is needed because an event with no handlers is a null delegate, and invoking null
	// throws NullReferenceException in the caller.
	if (rs_error_event != null) { rs_error_event(Protocol);}
}

/// <summary>
/// Protocol itself is never checked. A null argument reaches every handler unchanged, so any
/// handler that reads its members is where a failure would occur.
/// </summary>
public void Call_rs_char_create(rs_char_create Protocol) {
	if (rs_char_create_event != null) { rs_char_create_event(Protocol);}
}

/// <summary>
/// Handlers are invoked one after another inside this call. If one throws, the exception escapes
/// Call_rs_char_load to its caller, and the handlers attached after it do not run for that message.
/// Exceptions have to be caught either inside a handler or by the caller.
/// </summary>
public void Call_rs_char_load(rs_char_load Protocol) {
	if (rs_char_load_event != null) { rs_char_load_event(Protocol);}
}

/// <summary>
/// Attaching the same handler twice makes it run twice per call. After h is added twice,
/// Call_rs_char_select runs h two times; a single -= removes only the later copy and leaves one in
/// place.
/// </summary>
public void Call_rs_char_select(rs_char_select Protocol) {
	if (rs_char_select_event != null) { rs_char_select_event(Protocol);}
}

/// <summary>
/// The Call_ methods return nothing and report no status, so the caller cannot tell whether any
/// handler ran. Code that needs confirmation has to get it from the handlers' own side effects.
/// </summary>
public void Call_rs_char_all_delete(rs_char_all_delete Protocol) {
	if (rs_char_all_delete_event != null) { rs_char_all_delete_event(Protocol);}
}

/// <summary>
/// Dispatch is synchronous and uses no locks or queues. Handlers run on whichever thread calls
/// Call_rs_stat_load, and the call returns only after the last handler has returned, so a slow
/// handler delays the caller.
/// </summary>
public void Call_rs_stat_load(rs_stat_load Protocol) {
	if (rs_stat_load_event != null) { rs_stat_load_event(Protocol);}
}

/// <summary>
/// A handler may itself call another Call_ method on this instance. That nested raise runs to
/// completion before the outer handler resumes, because nothing here defers work to a later point.
/// </summary>
public void Call_rs_formal_load(rs_formal_load Protocol) {
	if (rs_formal_load_event != null) { rs_formal_load_event(Protocol);}
}

public void Call_rs_view_load(rs_view_load Protocol) {
	if (rs_view_load_event != null) { rs_view_load_event(Protocol);}
}

public void Call_rs_view_load_end(rs_view_load_end Protocol) {
	if (rs_view_load_end_event != null) { rs_view_load_end_event(Protocol);}
}

public void Call_rs_equip_update(rs_equip_update Protocol) {
	if (rs_equip_update_event != null) { rs_equip_update_event(Protocol);}
}

public void Call_rs_equip_exchange_update(rs_equip_exchange_update Protocol) {
	if (rs_equip_exchange_update_event != null) { rs_equip_exchange_update_event(Protocol);}
}

public void Call_rs_monster_kill(rs_monster_kill Protocol) {
	if (rs_monster_kill_event != null) { rs_monster_kill_event(Protocol);}
}

public void Call_rs_item_create(rs_item_create Protocol) {
	if (rs_item_create_event != null) { rs_item_create_event(Protocol);}
}

public void Call_rs_item_sell(rs_item_sell Protocol) {
	if (rs_item_sell_event != null) { rs_item_sell_event(Protocol);}
}

public void Call_rs_spot_join(rs_spot_join Protocol) {
	if (rs_spot_join_event != null) { rs_spot_join_event(Protocol);}
}

public void Call_rs_item_upgrade(rs_item_upgrade Protocol) {
	if (rs_item_upgrade_event != null) { rs_item_upgrade_event(Protocol);}
}

public void Call_rs_item_update(rs_item_update Protocol) {
	if (rs_item_update_event != null) { rs_item_update_event(Protocol);}
}

public void Call_rs_item_list_sell(rs_item_list_sell Protocol) {
	if (rs_item_list_sell_event != null) { rs_item_list_sell_event(Protocol);}
}

public void Call_rs_skill_clear(rs_skill_clear Protocol) {
	if (rs_skill_clear_event != null) { rs_skill_clear_event(Protocol);}
}

public void Call_rs_char_update(rs_char_update Protocol) {
	if (rs_char_update_event != null) { rs_char_update_event(Protocol);}
}

/// <summary>
/// The Call_ methods are public, so any code holding this instance can raise an event with an
/// object it built itself. That runs exactly the same handlers as any other raise of that event.
/// </summary>
public void Call_rs_item_use(rs_item_use Protocol) {
	if (rs_item_use_event != null) { rs_item_use_event(Protocol);}
}

public void Call_rs_user_update(rs_user_update Protocol) {
	if (rs_user_update_event != null) { rs_user_update_event(Protocol);}
}

public void Call_rs_alive(rs_alive Protocol) {
	if (rs_alive_event != null) { rs_alive_event(Protocol);}
}

public void Call_rs_char_level_up(rs_char_level_up Protocol) {
	if (rs_char_level_up_event != null) { rs_char_level_up_event(Protocol);}
}

public void Call_rs_open_char_slot(rs_open_char_slot Protocol) {
	if (rs_open_char_slot_event != null) { rs_open_char_slot_event(Protocol);}
}

public void Call_rs_set_event(rs_set_event Protocol) {
	if (rs_set_event_event != null) { rs_set_event_event(Protocol);}
}

public void Call_rs_spot_rejoin(rs_spot_rejoin Protocol) {
	if (rs_spot_rejoin_event != null) { rs_spot_rejoin_event(Protocol);}
}

public void Call_rs_spot_result(rs_spot_result Protocol) {
	if (rs_spot_result_event != null) { rs_spot_result_event(Protocol);}
}

public void Call_rs_item_changed(rs_item_changed Protocol) {
	if (rs_item_changed_event != null) { rs_item_changed_event(Protocol);}
}

public void Call_rs_pvp_spot_rejoin(rs_pvp_spot_rejoin Protocol) {
	if (rs_pvp_spot_rejoin_event != null) { rs_pvp_spot_rejoin_event(Protocol);}
}

public void Call_rs_spot_dead(rs_spot_dead Protocol) {
	if (rs_spot_dead_event != null) { rs_spot_dead_event(Protocol);}
}

public void Call_rs_pvp_spot_cmd(rs_pvp_spot_cmd Protocol) {
	if (rs_pvp_spot_cmd_event != null) { rs_pvp_spot_cmd_event(Protocol);}
}

public void Call_rs_pvp_battle_search(rs_pvp_battle_search Protocol) {
	if (rs_pvp_battle_search_event != null) { rs_pvp_battle_search_event(Protocol);}
}

public void Call_rs_pvp_battle_matched(rs_pvp_battle_matched Protocol) {
	if (rs_pvp_battle_matched_event != null) { rs_pvp_battle_matched_event(Protocol);}
}

public void Call_rs_tower_join(rs_tower_join Protocol) {
	if (rs_tower_join_event != null) { rs_tower_join_event(Protocol);}
}

public void Call_rs_tower_result(rs_tower_result Protocol) {
	if (rs_tower_result_event != null) { rs_tower_result_event(Protocol);}
}

/// <summary>
/// The four statistics raisers are independent. Each reaches only the handlers on its own event, so
/// a subscriber interested in all four must attach to each separately.
/// </summary>
public void Call_rs_statistics_gocha(rs_statistics_gocha Protocol) {
	if (rs_statistics_gocha_event != null) { rs_statistics_gocha_event(Protocol);}
}

public void Call_rs_statistics_spot_drop(rs_statistics_spot_drop Protocol) {
	if (rs_statistics_spot_drop_event != null) { rs_statistics_spot_drop_event(Protocol);}
}

public void Call_rs_statistics_combine(rs_statistics_combine Protocol) {
	if (rs_statistics_combine_event != null) { rs_statistics_combine_event(Protocol);}
}

public void Call_rs_statistics_goldpot(rs_statistics_goldpot Protocol) {
	if (rs_statistics_goldpot_event != null) { rs_statistics_goldpot_event(Protocol);}
}

public void Call_rs_piece_have_char_search(rs_piece_have_char_search Protocol) {
	if (rs_piece_have_char_search_event != null) { rs_piece_have_char_search_event(Protocol);}
}

public void Call_rs_pvp_spot_join(rs_pvp_spot_join Protocol) {
	if (rs_pvp_spot_join_event != null) { rs_pvp_spot_join_event(Protocol);}
}

public void Call_rs_combine_piece(rs_combine_piece Protocol) {
	if (rs_combine_piece_event != null) { rs_combine_piece_event(Protocol);}
}

public void Call_rs_combine_item(rs_combine_item Protocol) {
	if (rs_combine_item_event != null) { rs_combine_item_event(Protocol);}
}

public void Call_rs_update_timer(rs_update_timer Protocol) {
	if (rs_update_timer_event != null) { rs_update_timer_event(Protocol);}
}

/// <summary>
/// Call_rs_friend_list may be invoked any number of times before Call_rs_friend_list_end, or not at
/// all. This method only forwards each object as it arrives and keeps none of them, so gathering
/// entries across calls is the subscriber's job.
/// </summary>
public void Call_rs_friend_list(rs_friend_list Protocol) {
	if (rs_friend_list_event != null) { rs_friend_list_event(Protocol);}
}

public void Call_rs_friend_list_end(rs_friend_list_end Protocol) {
	if (rs_friend_list_end_event != null) { rs_friend_list_end_event(Protocol);}
}

public void Call_rs_accept_friend(rs_accept_friend Protocol) {
	if (rs_accept_friend_event != null) { rs_accept_friend_event(Protocol);}
}

public void Call_rs_invite_friend_serial(rs_invite_friend_serial Protocol) {
	if (rs_invite_friend_serial_event != null) { rs_invite_friend_serial_event(Protocol);}
}

public void Call_rs_invite_friend_nickname(rs_invite_friend_nickname Protocol) {
	if (rs_invite_friend_nickname_event != null) { rs_invite_friend_nickname_event(Protocol);}
}

public void Call_rs_remove_friend(rs_remove_friend Protocol) {
	if (rs_remove_friend_event != null) { rs_remove_friend_event(Protocol);}
}

public void Call_rs_recommended_friend_list(rs_recommended_friend_list Protocol) {
	if (rs_recommended_friend_list_event != null) { rs_recommended_friend_list_event(Protocol);}
}

public void Call_rs_dashboard_info(rs_dashboard_info Protocol) {
	if (rs_dashboard_info_event != null) { rs_dashboard_info_event(Protocol);}
}

public void Call_rs_helper_list(rs_helper_list Protocol) {
	if (rs_helper_list_event != null) { rs_helper_list_event(Protocol);}
}

public void Call_rs_helper_list_end(rs_helper_list_end Protocol) {
	if (rs_helper_list_end_event != null) { rs_helper_list_end_event(Protocol);}
}

public void Call_rs_helper_history(rs_helper_history Protocol) {
	if (rs_helper_history_event != null) { rs_helper_history_event(Protocol);}
}

public void Call_rs_post_list(rs_post_list Protocol) {
	if (rs_post_list_event != null) { rs_post_list_event(Protocol);}
}

public void Call_rs_post_list_end(rs_post_list_end Protocol) {
	if (rs_post_list_end_event != null) { rs_post_list_end_event(Protocol);}
}

public void Call_rs_read_post(rs_read_post Protocol) {
	if (rs_read_post_event != null) { rs_read_post_event(Protocol);}
}

public void Call_rs_read_post_all(rs_read_post_all Protocol) {
	if (rs_read_post_all_event != null) { rs_read_post_all_event(Protocol);}
}

public void Call_rs_channel_info(rs_channel_info Protocol) {
	if (rs_channel_info_event != null) { rs_channel_info_event(Protocol);}
}

public void Call_rs_join_channel(rs_join_channel Protocol) {
	if (rs_join_channel_event != null) { rs_join_channel_event(Protocol);}
}

public void Call_rs_send_chat(rs_send_chat Protocol) {
	if (rs_send_chat_event != null) { rs_send_chat_event(Protocol);}
}

public void Call_rs_check_nickname(rs_check_nickname Protocol) {
	if (rs_check_nickname_event != null) { rs_check_nickname_event(Protocol);}
}

public void Call_rs_create_nickname(rs_create_nickname Protocol) {
	if (rs_create_nickname_event != null) { rs_create_nickname_event(Protocol);}
}

public void Call_rs_set_user_country(rs_set_user_country Protocol) {
	if (rs_set_user_country_event != null) { rs_set_user_country_event(Protocol);}
}

public void Call_rs_collection_list(rs_collection_list Protocol) {
	if (rs_collection_list_event != null) { rs_collection_list_event(Protocol);}
}

public void Call_rs_collection_list_end(rs_collection_list_end Protocol) {
	if (rs_collection_list_end_event != null) { rs_collection_list_end_event(Protocol);}
}

public void Call_rs_send_alarm(rs_send_alarm Protocol) {
	if (rs_send_alarm_event != null) { rs_send_alarm_event(Protocol);}
}

public void Call_rs_user_info(rs_user_info Protocol) {
	if (rs_user_info_event != null) { rs_user_info_event(Protocol);}
}

public void Call_rs_facebook_friend_list(rs_facebook_friend_list Protocol) {
	if (rs_facebook_friend_list_event != null) { rs_facebook_friend_list_event(Protocol);}
}

public void Call_rs_facebook_friend_list_end(rs_facebook_friend_list_end Protocol) {
	if (rs_facebook_friend_list_end_event != null) { rs_facebook_friend_list_end_event(Protocol);}
}

public void Call_rs_update_facebook_id(rs_update_facebook_id Protocol) {
	if (rs_update_facebook_id_event != null) { rs_update_facebook_id_event(Protocol);}
}

public void Call_rs_auto_sell(rs_auto_sell Protocol) {
	if (rs_auto_sell_event != null) { rs_auto_sell_event(Protocol);}
}

public void Call_rs_send_friendship_point(rs_send_friendship_point Protocol) {
	if (rs_send_friendship_point_event != null) { rs_send_friendship_point_event(Protocol);}
}

public void Call_rs_send_friendship_point_facebook(rs_send_friendship_point_facebook Protocol) {
	if (rs_send_friendship_point_facebook_event != null) { rs_send_friendship_point_facebook_event(Protocol);}
}

public void Call_rs_update_extra_stat(rs_update_extra_stat Protocol) {
	if (rs_update_extra_stat_event != null) { rs_update_extra_stat_event(Protocol);}
}

public void Call_rs_attendance_list(rs_attendance_list Protocol) {
	if (rs_attendance_list_event != null) { rs_attendance_list_event(Protocol);}
}

public void Call_rs_register_attendance(rs_register_attendance Protocol) {
	if (rs_register_attendance_event != null) { rs_register_attendance_event(Protocol);}
}

public void Call_rs_event_area_list(rs_event_area_list Protocol) {
	if (rs_event_area_list_event != null) { rs_event_area_list_event(Protocol);}
}

public void Call_rs_change_gender(rs_change_gender Protocol) {
	if (rs_change_gender_event != null) { rs_change_gender_event(Protocol);}
}

public void Call_rs_create_buff(rs_create_buff Protocol) {
	if (rs_create_buff_event != null) { rs_create_buff_event(Protocol);}
}

public void Call_rs_buff_list(rs_buff_list Protocol) {
	if (rs_buff_list_event != null) { rs_buff_list_event(Protocol);}
}

public void Call_rs_pvp_result(rs_pvp_result Protocol) {
	if (rs_pvp_result_event != null) { rs_pvp_result_event(Protocol);}
}

public void Call_rs_friend_list_tower(rs_friend_list_tower Protocol) {
	if (rs_friend_list_tower_event != null) { rs_friend_list_tower_event(Protocol);}
}

public void Call_rs_friend_list_tower_end(rs_friend_list_tower_end Protocol) {
	if (rs_friend_list_tower_end_event != null) { rs_friend_list_tower_end_event(Protocol);}
}

public void Call_rs_rb_mystatus(rs_rb_mystatus Protocol) {
	if (rs_rb_mystatus_event != null) { rs_rb_mystatus_event(Protocol);}
}

public void Call_rs_rb_ranklist(rs_rb_ranklist Protocol) {
	if (rs_rb_ranklist_event != null) { rs_rb_ranklist_event(Protocol);}
}

public void Call_rs_rb_startmatch(rs_rb_startmatch Protocol) {
	if (rs_rb_startmatch_event != null) { rs_rb_startmatch_event(Protocol);}
}

public void Call_rs_send_teasemsg(rs_send_teasemsg Protocol) {
	if (rs_send_teasemsg_event != null) { rs_send_teasemsg_event(Protocol);}
}

public void Call_rs_rb_weekresult(rs_rb_weekresult Protocol) {
	if (rs_rb_weekresult_event != null) { rs_rb_weekresult_event(Protocol);}
}

public void Call_rs_rb_confirm_weekresult(rs_rb_confirm_weekresult Protocol) {
	if (rs_rb_confirm_weekresult_event != null) { rs_rb_confirm_weekresult_event(Protocol);}
}

public void Call_rs_pvp_userinfo(rs_pvp_userinfo Protocol) {
	if (rs_pvp_userinfo_event != null) { rs_pvp_userinfo_event(Protocol);}
}

public void Call_rs_rb_revenge_result(rs_rb_revenge_result Protocol) {
	if (rs_rb_revenge_result_event != null) { rs_rb_revenge_result_event(Protocol);}
}

public void Call_rs_regist_account(rs_regist_account Protocol) {
	if (rs_regist_account_event != null) { rs_regist_account_event(Protocol);}
}

/// <summary>
/// Call_rs_latest_appversion and Call_rs_version feed separate events despite their similar names.
/// A handler on one never sees the other's objects, because each event accepts only its own
/// protocol type.
/// </summary>
public void Call_rs_latest_appversion(rs_latest_appversion Protocol) {
	if (rs_latest_appversion_event != null) { rs_latest_appversion_event(Protocol);}
}

public void Call_rs_start_install(rs_start_install Protocol) {
	if (rs_start_install_event != null) { rs_start_install_event(Protocol);}
}

public void Call_rs_shop_item_buy(rs_shop_item_buy Protocol) {
	if (rs_shop_item_buy_event != null) { rs_shop_item_buy_event(Protocol);}
}

public void Call_rs_purchase_buy(rs_purchase_buy Protocol) {
	if (rs_purchase_buy_event != null) { rs_purchase_buy_event(Protocol);}
}

public void Call_rs_direct_buy(rs_direct_buy Protocol) {
	if (rs_direct_buy_event != null) { rs_direct_buy_event(Protocol);}
}

public void Call_rs_purchase_item(rs_purchase_item Protocol) {
	if (rs_purchase_item_event != null) { rs_purchase_item_event(Protocol);}
}

public void Call_rs_item_sale_data(rs_item_sale_data Protocol) {
	if (rs_item_sale_data_event != null) { rs_item_sale_data_event(Protocol);}
}

public void Call_rs_register_push(rs_register_push Protocol) {
	if (rs_register_push_event != null) { rs_register_push_event(Protocol);}
}

public void Call_rs_unregister_push(rs_unregister_push Protocol) {
	if (rs_unregister_push_event != null) { rs_unregister_push_event(Protocol);}
}

public void Call_rs_create_backupkey(rs_create_backupkey Protocol) {
	if (rs_create_backupkey_event != null) { rs_create_backupkey_event(Protocol);}
}

public void Call_rs_get_backupkey(rs_get_backupkey Protocol) {
	if (rs_get_backupkey_event != null) { rs_get_backupkey_event(Protocol);}
}

public void Call_rs_move_account(rs_move_account Protocol) {
	if (rs_move_account_event != null) { rs_move_account_event(Protocol);}
}

public void Call_rs_move_account_info(rs_move_account_info Protocol) {
	if (rs_move_account_info_event != null) { rs_move_account_info_event(Protocol);}
}

public void Call_rs_version(rs_version Protocol) {
	if (rs_version_event != null) { rs_version_event(Protocol);}
}

public void Call_rs_force_disconnect(rs_force_disconnect Protocol) {
	if (rs_force_disconnect_event != null) { rs_force_disconnect_event(Protocol);}
}

public void Call_rs_account_create(rs_account_create Protocol) {
	if (rs_account_create_event != null) { rs_account_create_event(Protocol);}
}

public void Call_rs_login(rs_login Protocol) {
	if (rs_login_event != null) { rs_login_event(Protocol);}
}

public void Call_rs_logout(rs_logout Protocol) {
	if (rs_logout_event != null) { rs_logout_event(Protocol);}
}

/// <summary>
/// The order of different message types is set only by the order of Call_ invocations. If a caller
/// raises rs_handshake before rs_login, handlers see them in that order; this class would pass them
/// on just as readily in reverse.
/// </summary>
public void Call_rs_handshake(rs_handshake Protocol) {
	if (rs_handshake_event != null) { rs_handshake_event(Protocol);}
}

public void Call_rs_notice_data(rs_notice_data Protocol) {
	if (rs_notice_data_event != null) { rs_notice_data_event(Protocol);}
}

public void Call_rs_hungryapp_auth_check(rs_hungryapp_auth_check Protocol) {
	if (rs_hungryapp_auth_check_event != null) { rs_hungryapp_auth_check_event(Protocol);}
}

public void Call_rs_boost_event_status(rs_boost_event_status Protocol) {
	if (rs_boost_event_status_event != null) { rs_boost_event_status_event(Protocol);}
}

public void Call_rs_server_features(rs_server_features Protocol) {
	if (rs_server_features_event != null) { rs_server_features_event(Protocol);}
}

public void Call_rs_access_token(rs_access_token Protocol) {
	if (rs_access_token_event != null) { rs_access_token_event(Protocol);}
}

public void Call_rs_inappcode(rs_inappcode Protocol) {
	if (rs_inappcode_event != null) { rs_inappcode_event(Protocol);}
}

public void Call_rs_open_transaction(rs_open_transaction Protocol) {
	if (rs_open_transaction_event != null) { rs_open_transaction_event(Protocol);}
}

/// <summary>
/// Call_rs_open_transaction, Call_rs_confirm_inapp_result, Call_rs_verify_iap_receipt and
/// Call_rs_confirm_inapp_google raise unrelated events. This class does not match a later call to
/// an earlier one, so any such pairing has to be done outside it.
/// </summary>
public void Call_rs_confirm_inapp_result(rs_confirm_inapp_result Protocol) {
	if (rs_confirm_inapp_result_event != null) { rs_confirm_inapp_result_event(Protocol);}
}

public void Call_rs_verify_iap_receipt(rs_verify_iap_receipt Protocol) {
	if (rs_verify_iap_receipt_event != null) { rs_verify_iap_receipt_event(Protocol);}
}

public void Call_rs_confirm_inapp_google(rs_confirm_inapp_google Protocol) {
	if (rs_confirm_inapp_google_event != null) { rs_confirm_inapp_google_event(Protocol);}
}

public void Call_rs_use_coupon(rs_use_coupon Protocol) {
	if (rs_use_coupon_event != null) { rs_use_coupon_event(Protocol);}
}

/// <summary>
/// Call_rs_relogin and Call_rs_login raise different events. Handlers on rs_login_event therefore
/// never run for an rs_relogin object, and code that should react to both must attach to each.
/// </summary>
public void Call_rs_relogin(rs_relogin Protocol) {
	if (rs_relogin_event != null) { rs_relogin_event(Protocol);}
}

/// <summary>
/// Each Call_ method can only pass its argument to the event of the same name. Every event takes a
/// distinct protocol type, so copying a method and forgetting to rename the event it invokes fails
/// to compile instead of misrouting messages.
/// </summary>
public void Call_rs_new_post(rs_new_post Protocol) {
	if (rs_new_post_event != null) { rs_new_post_event(Protocol);}
}

/// <summary>
/// The delegate types are nested, so code outside the class names them with the class prefix, as in
/// NetworkEvent.__rs_accept_friend. They can appear after the events that use them because C# type
/// declarations do not depend on their order.
/// </summary>
public delegate void __rs_accept_friend(rs_accept_friend Protocol);
public delegate void __rs_access_token(rs_access_token Protocol);
public delegate void __rs_account_create(rs_account_create Protocol);
public delegate void __rs_alive(rs_alive Protocol);
public delegate void __rs_attendance_list(rs_attendance_list Protocol);
public delegate void __rs_auto_sell(rs_auto_sell Protocol);
public delegate void __rs_boost_event_status(rs_boost_event_status Protocol);
public delegate void __rs_buff_list(rs_buff_list Protocol);
public delegate void __rs_change_gender(rs_change_gender Protocol);
public delegate void __rs_channel_info(rs_channel_info Protocol);
public delegate void __rs_char_all_delete(rs_char_all_delete Protocol);
public delegate void __rs_char_create(rs_char_create Protocol);
public delegate void __rs_char_level_up(rs_char_level_up Protocol);
public delegate void __rs_char_load(rs_char_load Protocol);
public delegate void __rs_char_select(rs_char_select Protocol);
public delegate void __rs_char_update(rs_char_update Protocol);
public delegate void __rs_check_nickname(rs_check_nickname Protocol);
public delegate void __rs_collection_list(rs_collection_list Protocol);
public delegate void __rs_collection_list_end(rs_collection_list_end Protocol);
public delegate void __rs_combine_item(rs_combine_item Protocol);
public delegate void __rs_combine_piece(rs_combine_piece Protocol);
public delegate void __rs_confirm_inapp_google(rs_confirm_inapp_google Protocol);
public delegate void __rs_confirm_inapp_result(rs_confirm_inapp_result Protocol);
public delegate void __rs_create_backupkey(rs_create_backupkey Protocol);
public delegate void __rs_create_buff(rs_create_buff Protocol);
public delegate void __rs_create_nickname(rs_create_nickname Protocol);
public delegate void __rs_dashboard_info(rs_dashboard_info Protocol);
public delegate void __rs_direct_buy(rs_direct_buy Protocol);
public delegate void __rs_equip_exchange_update(rs_equip_exchange_update Protocol);
public delegate void __rs_equip_update(rs_equip_update Protocol);
/// <summary>
/// Each delegate takes one parameter of the matching rs_ type and returns void. Any method or
/// lambda of that shape can be attached, and no value flows back from a handler to the Call_
/// method.
/// </summary>
public delegate void __rs_error(rs_error Protocol);
public delegate void __rs_event_area_list(rs_event_area_list Protocol);
public delegate void __rs_facebook_friend_list(rs_facebook_friend_list Protocol);
public delegate void __rs_facebook_friend_list_end(rs_facebook_friend_list_end Protocol);
public delegate void __rs_force_disconnect(rs_force_disconnect Protocol);
public delegate void __rs_formal_load(rs_formal_load Protocol);
public delegate void __rs_friend_list(rs_friend_list Protocol);
public delegate void __rs_friend_list_end(rs_friend_list_end Protocol);
public delegate void __rs_friend_list_tower(rs_friend_list_tower Protocol);
public delegate void __rs_friend_list_tower_end(rs_friend_list_tower_end Protocol);
public delegate void __rs_get_backupkey(rs_get_backupkey Protocol);
public delegate void __rs_handshake(rs_handshake Protocol);
public delegate void __rs_helper_history(rs_helper_history Protocol);
public delegate void __rs_helper_list(rs_helper_list Protocol);
public delegate void __rs_helper_list_end(rs_helper_list_end Protocol);
public delegate void __rs_hungryapp_auth_check(rs_hungryapp_auth_check Protocol);
public delegate void __rs_inappcode(rs_inappcode Protocol);
public delegate void __rs_invite_friend_nickname(rs_invite_friend_nickname Protocol);
public delegate void __rs_invite_friend_serial(rs_invite_friend_serial Protocol);
public delegate void __rs_item_changed(rs_item_changed Protocol);
public delegate void __rs_item_create(rs_item_create Protocol);
public delegate void __rs_item_list_sell(rs_item_list_sell Protocol);
public delegate void __rs_item_sale_data(rs_item_sale_data Protocol);
public delegate void __rs_item_sell(rs_item_sell Protocol);
public delegate void __rs_item_update(rs_item_update Protocol);
public delegate void __rs_item_upgrade(rs_item_upgrade Protocol);
public delegate void __rs_item_use(rs_item_use Protocol);
public delegate void __rs_join_channel(rs_join_channel Protocol);
public delegate void __rs_latest_appversion(rs_latest_appversion Protocol);
public delegate void __rs_login(rs_login Protocol);
public delegate void __rs_logout(rs_logout Protocol);
public delegate void __rs_monster_kill(rs_monster_kill Protocol);
public delegate void __rs_move_account(rs_move_account Protocol);
public delegate void __rs_move_account_info(rs_move_account_info Protocol);
/// <summary>
/// Removal with -= matches by delegate equality, so a second, separately written lambda does not
/// remove one attached earlier. A handler that must later be detached is kept in a variable or
/// written as a named method.
/// </summary>
public delegate void __rs_new_post(rs_new_post Protocol);
public delegate void __rs_notice_data(rs_notice_data Protocol);
public delegate void __rs_open_char_slot(rs_open_char_slot Protocol);
public delegate void __rs_open_transaction(rs_open_transaction Protocol);
public delegate void __rs_piece_have_char_search(rs_piece_have_char_search Protocol);
public delegate void __rs_post_list(rs_post_list Protocol);
public delegate void __rs_post_list_end(rs_post_list_end Protocol);
public delegate void __rs_purchase_buy(rs_purchase_buy Protocol);
public delegate void __rs_purchase_item(rs_purchase_item Protocol);
public delegate void __rs_pvp_battle_matched(rs_pvp_battle_matched Protocol);
public delegate void __rs_pvp_battle_search(rs_pvp_battle_search Protocol);
public delegate void __rs_pvp_result(rs_pvp_result Protocol);
public delegate void __rs_pvp_spot_cmd(rs_pvp_spot_cmd Protocol);
public delegate void __rs_pvp_spot_join(rs_pvp_spot_join Protocol);
public delegate void __rs_pvp_spot_rejoin(rs_pvp_spot_rejoin Protocol);
public delegate void __rs_pvp_userinfo(rs_pvp_userinfo Protocol);
public delegate void __rs_rb_confirm_weekresult(rs_rb_confirm_weekresult Protocol);
public delegate void __rs_rb_mystatus(rs_rb_mystatus Protocol);
public delegate void __rs_rb_ranklist(rs_rb_ranklist Protocol);
public delegate void __rs_rb_revenge_result(rs_rb_revenge_result Protocol);
public delegate void __rs_rb_startmatch(rs_rb_startmatch Protocol);
public delegate void __rs_rb_weekresult(rs_rb_weekresult Protocol);
public delegate void __rs_read_post(rs_read_post Protocol);
public delegate void __rs_read_post_all(rs_read_post_all Protocol);
public delegate void __rs_recommended_friend_list(rs_recommended_friend_list Protocol);
public delegate void __rs_regist_account(rs_regist_account Protocol);
public delegate void __rs_register_attendance(rs_register_attendance Protocol);
public delegate void __rs_register_push(rs_register_push Protocol);
public delegate void __rs_relogin(rs_relogin Protocol);
public delegate void __rs_remove_friend(rs_remove_friend Protocol);
public delegate void __rs_send_alarm(rs_send_alarm Protocol);
public delegate void __rs_send_chat(rs_send_chat Protocol);
public delegate void __rs_send_friendship_point(rs_send_friendship_point Protocol);
public delegate void __rs_send_friendship_point_facebook(rs_send_friendship_point_facebook Protocol);
public delegate void __rs_send_teasemsg(rs_send_teasemsg Protocol);
public delegate void __rs_server_features(rs_server_features Protocol);
/// <summary>
/// Delegate types are not interchangeable even when their shapes are alike. An __rs_login value
/// cannot be assigned to an __rs_set_event variable; a new delegate has to be made from the method
/// itself.
/// </summary>
public delegate void __rs_set_event(rs_set_event Protocol);
public delegate void __rs_set_user_country(rs_set_user_country Protocol);
public delegate void __rs_shop_item_buy(rs_shop_item_buy Protocol);
public delegate void __rs_skill_clear(rs_skill_clear Protocol);
public delegate void __rs_spot_dead(rs_spot_dead Protocol);
public delegate void __rs_spot_join(rs_spot_join Protocol);
public delegate void __rs_spot_rejoin(rs_spot_rejoin Protocol);
public delegate void __rs_spot_result(rs_spot_result Protocol);
public delegate void __rs_start_install(rs_start_install Protocol);
public delegate void __rs_stat_load(rs_stat_load Protocol);
public delegate void __rs_statistics_combine(rs_statistics_combine Protocol);
public delegate void __rs_statistics_gocha(rs_statistics_gocha Protocol);
public delegate void __rs_statistics_goldpot(rs_statistics_goldpot Protocol);
public delegate void __rs_statistics_spot_drop(rs_statistics_spot_drop Protocol);
public delegate void __rs_tower_join(rs_tower_join Protocol);
public delegate void __rs_tower_result(rs_tower_result Protocol);
public delegate void __rs_unregister_push(rs_unregister_push Protocol);
public delegate void __rs_update_extra_stat(rs_update_extra_stat Protocol);
public delegate void __rs_update_facebook_id(rs_update_facebook_id Protocol);
public delegate void __rs_update_timer(rs_update_timer Protocol);
public delegate void __rs_use_coupon(rs_use_coupon Protocol);
public delegate void __rs_user_info(rs_user_info Protocol);
public delegate void __rs_user_update(rs_user_update Protocol);
public delegate void __rs_verify_iap_receipt(rs_verify_iap_receipt Protocol);
public delegate void __rs_version(rs_version Protocol);
public delegate void __rs_view_load(rs_view_load Protocol);
/// <summary>
/// The delegate list is sorted by name, while the events and Call_ methods follow a different
/// order. To check that a message type has all three parts, search by its name rather than by its
/// position in the file.
/// </summary>
public delegate void __rs_view_load_end(rs_view_load_end Protocol);

}
