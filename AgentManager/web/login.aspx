<%@ Page Language="C#" Inherits="AgentManager.admin.login" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>代理登录</title><link rel="stylesheet" href="/admin/admin.css" /></head>
<body>
<div class="top">代理后台登录</div>
<form method="post" action="/login.aspx" style="padding:16px">
<p>用户名：<input type="text" name="username" required /></p>
<p>密　码：<input type="password" name="password" required /></p>
<p><input type="submit" value="登录" /></p>
</form>
</body>
</html>
